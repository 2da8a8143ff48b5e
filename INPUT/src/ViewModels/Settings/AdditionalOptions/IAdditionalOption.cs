/*
 * An extra setting with an enabled flag and a Load call that takes a node.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Settings.AdditionalOptions;

public interface IAdditionalOption
{
    void Load(INode node);
    bool IsSettingEnabled { get; set; }
}
