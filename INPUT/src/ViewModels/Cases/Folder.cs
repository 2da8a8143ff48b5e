/*
 * Bindable folder with an optional id and name, set only at construction or initialization.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Cases;

public class Folder : ObservableObject
{
    public Folder(Guid? id, string? name)
    {
        Id = id;
        Name = name;
    }

    public Guid? Id { get; init; }

    public string? Name { get; init; }
}
