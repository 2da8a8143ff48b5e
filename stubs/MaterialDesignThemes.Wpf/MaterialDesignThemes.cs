// Stand-in for the MaterialDesignThemes package (not served here): only the types and members the app uses.
// TreeListView is a ListView whose items carry a tree level and an expanded state; Card is a plain content control.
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
    }
}
