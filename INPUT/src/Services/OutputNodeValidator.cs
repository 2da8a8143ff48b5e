/*
 * Decides whether a proposed node connection may be made, returning false and sending a messenger
 * notice at the first failed rule. A sink of kind INeedBaseInputNode accepts only an IInputNode
 * source. An image-requiring source or ancestor forbids any non-image OutputNode below the sink. A
 * null request passes both checks.
 */
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public class OutputNodeValidator : IOutputNodeValidator
{
    private readonly IMessenger _Messenger;
    public OutputNodeValidator(IMessenger messenger)
    {
        _Messenger = messenger;
    }

    public bool ValidateConnection(NodeConnectionValidationRequest request)
    {
        switch (request?.Sink)
        {
            case INeedBaseInputNode candidate:
                {
                    if (request.Source is not IInputNode)
                    {
                        _Messenger.Send(new InvalidInputNodeForOutput(candidate.Name));
                        return false;
                    }

                    break;
                }
        }

        // When either end lacks a node tree, the image rule is skipped.
        if (request is { Source: IHaveInputNodes source, Sink: IHaveInputNodes sink })
        {
            var ancestry = source.GetAllAncestorNodes().ToList();
            if (source is IRequiresImageOutputNode ||
                ancestry.Any(i => i is IRequiresImageOutputNode))
            {
                // A descendant passes if its codec is an image type or it is an IIsImageOutput.
                var incompatibleChildren = sink.GetAllDescendantNodes()
                                               .OfType<OutputNode>().Where(x => !x.OutputCodec.IsImageType() && x is not IIsImageOutput);
                if (incompatibleChildren.Any())
                {
                    // Only ancestors are searched, so when just the source requires image output,
                    // the request's name is reported.
                    var displayName = ancestry.FirstOrDefault(x => x is IRequiresImageOutputNode)?.GetDisplayName() ??
                                      request.Name;
                    _Messenger.Send(new InvalidOutputNodeMessage(displayName));
                    return false;
                }
            }
        }
        return true;
    }
}
