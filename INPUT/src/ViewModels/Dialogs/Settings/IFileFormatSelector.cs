/*
 * Supplies the name-value format choices offered for a given input node.
 */
using INPUT.MarkupExtensions;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Settings;

public interface IFileFormatSelector
{
    public IEnumerable<NameValue> GetFormats(BaseInputNode node);
}
