/*
 * Holds optional free-text format notes; null is allowed.
 */
namespace INPUT.Lib.NodeData;

public interface IHaveFormatNotes
{
    string? FormatNotes { get; set; }
}
