// Stand-in for the MaterialDesignThemes package (not served here): only the types and members the app uses.
// TreeListView is a ListView whose items carry a tree level and an expanded state; Card is a plain content control.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public class Card : ContentControl
    {
    }

    public class TreeListView : ListView
    {
        protected override DependencyObject GetContainerForItemOverride() => new TreeListViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is TreeListViewItem;

        /// <summary>The item shown one level up before the given item, or null for a top-level item.</summary>
        public object? GetParent(object? item)
        {
            if (item is null || ItemContainerGenerator.ContainerFromItem(item) is not TreeListViewItem container)
                return null;

            for (var index = ItemContainerGenerator.IndexFromContainer(container) - 1; index >= 0; index--)
            {
                if (ItemContainerGenerator.ContainerFromIndex(index) is TreeListViewItem x && x.Level == container.Level - 1)
                    return ItemContainerGenerator.ItemFromContainer(x);
            }

            return null;
        }
    }

    public class TreeListViewItem : ListViewItem
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(TreeListViewItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register(
            nameof(Level), typeof(int), typeof(TreeListViewItem), new PropertyMetadata(0));

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public int Level
        {
            get => (int)GetValue(LevelProperty);
            set => SetValue(LevelProperty, value);
        }

        /// <summary>The generated containers of the items directly below this one.</summary>
        public IEnumerable<TreeListViewItem> GetChildren()
        {
            if (ItemsControl.ItemsControlFromItemContainer(this) is not TreeListView owner)
                yield break;

            var generator = owner.ItemContainerGenerator;
            for (var index = generator.IndexFromContainer(this) + 1; index < owner.Items.Count; index++)
            {
                if (generator.ContainerFromIndex(index) is not TreeListViewItem x)
                    continue;
                if (x.Level <= Level)
                    yield break;
                if (x.Level == Level + 1)
                    yield return x;
            }
        }
    }
}
