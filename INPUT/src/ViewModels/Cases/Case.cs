/*
 * Holds a case's optional Guid identifier and name, both fixed once constructed.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Cases;

public class Case : ObservableObject
{
    public Case(Guid? id, string name)
    {
        Id = id;
        Name = name;
    }

    public Guid? Id { get; init; }
    public string Name { get; init; }
}
