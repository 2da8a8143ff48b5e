/*
 * Makes a deep copy of an input node by serializing it and reading it back, then resets the copy's
 * Id and renames it.
 */
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services.FileList;

public class InputNodeService : IInputNodeService
{
    private readonly ISerializer _Serializer;

    public InputNodeService( ISerializer serializer ) => _Serializer = serializer;

    public TNode Copy<TNode>( TNode node ) where TNode : BaseInputNode
    {
        var serializedString = _Serializer.Serialize( node );
        var copy = _Serializer.Deserialize<TNode>( serializedString );

        // A null result from deserialization is treated as a failure, so callers never get a null
        // copy.
        if( copy is null ) throw new InvalidOperationException();

        copy.Id = Guid.Empty;
        // For example, a node named "Scan" produces a copy named "Scan Copy".
        copy.Name = $"{node.Name} Copy";

        return copy;
    }
}
