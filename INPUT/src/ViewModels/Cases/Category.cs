/*
 * Observable item that holds a category name and displays as that name through ToString.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Cases
{
    public class Category : ObservableObject
    {
        public Category(string name)
        {
            Name = name;
        }

        public string Name { get; init; }

        public override string ToString() => Name;
    }
}
