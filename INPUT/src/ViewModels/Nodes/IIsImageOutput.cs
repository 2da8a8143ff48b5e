namespace INPUT.ViewModels.Nodes;

/// <summary>
/// An output node that writes images whatever its OutputCodec says, so it satisfies a node that
/// requires image output.
/// </summary>
public interface IIsImageOutput
{
}
