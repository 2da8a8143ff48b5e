/*
 * Shows a list whose selection is summed up in SelectedContent. Nothing selected gives a localized
 * "none" text, one selected item gives the item itself with the list's own templates, and more
 * gives a localized count text. OnSelectionChanged recomputes the three SelectedContent properties
 * after each selection change, and FormatSomeSelected builds the count text. Both texts come from
 * the ILocalizer reached through Locator, so that service must be resolvable before this type is
 * first used.
 */
using INPUT.Lib;
using INPUT.Properties;

using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

public class DropDownListView : ListView
{
    /// <summary>
    /// Resolved through the locator on each read, so the text follows the localizer's current
    /// state.
    /// </summary>
    private static string None => Locator.GetRequiredService<ILocalizer>()[LocalizationKey.ItemsSelected_None];

    #region Dependency Properties

    public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(nameof(IsDropDownOpen),
        typeof(bool), typeof(DropDownListView), new FrameworkPropertyMetadata(false));

    public bool IsDropDownOpen
    {
        get => (bool)GetValue(IsDropDownOpenProperty);
        private set => SetValue(IsDropDownOpenProperty, value);
    }

    /// <summary>
    /// The default is read from None once, when this static field is initialized, so it keeps the
    /// text of that moment.
    /// </summary>
    public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register(nameof(SelectedContent),
        typeof(object), typeof(DropDownListView), new FrameworkPropertyMetadata(None));

    /// <summary>
    /// The setter is private, so templates can bind to this value but only OnSelectionChanged
    /// changes it.
    /// </summary>
    public object SelectedContent
    {
        get => GetValue(SelectedContentProperty);
        private set => SetValue(SelectedContentProperty, value);
    }

    public static readonly DependencyProperty SelectedContentTemplateProperty = DependencyProperty.Register(nameof(SelectedContentTemplate),
        typeof(DataTemplate), typeof(DropDownListView), new FrameworkPropertyMetadata(null));

    public DataTemplate SelectedContentTemplate
    {
        get => (DataTemplate)GetValue(SelectedContentTemplateProperty);
        private set => SetValue(SelectedContentTemplateProperty, value);
    }

    public static readonly DependencyProperty SelectedContentTemplateSelectorProperty = DependencyProperty.Register(nameof(SelectedContentTemplateSelector),
        typeof(DataTemplateSelector), typeof(DropDownListView), new FrameworkPropertyMetadata(null));

    public DataTemplateSelector? SelectedContentTemplateSelector
    {
        get => (DataTemplateSelector)GetValue(SelectedContentTemplateSelectorProperty);
        private set => SetValue(SelectedContentTemplateSelectorProperty, value);
    }

    /// <summary>
    /// The default is a third of the primary screen height at type initialization; a screen 1080
    /// pixels high gives 360.
    /// </summary>
    public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register(nameof(MaxDropDownHeight),
        typeof(double), typeof(DropDownListView), new FrameworkPropertyMetadata(SystemParameters.PrimaryScreenHeight / 3));

    public double MaxDropDownHeight
    {
        get => (double)GetValue(MaxDropDownHeightProperty);
        set => SetValue(MaxDropDownHeightProperty, value);
    }
    #endregion

    #region Overrides

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);

        switch (SelectedItems)
        {
            // An empty or missing selection shows the none text with no template, so the string
            // renders as plain content.
            case null:
            case { Count: 0 }:
                {
                    SelectedContent = None;
                    SelectedContentTemplate = null;
                    SelectedContentTemplateSelector = null;
                    break;
                }
            // A single non-null item is shown as itself through ItemTemplate and
            // ItemTemplateSelector. A single null item fails this guard and falls to the count
            // text, which then reports one selected.
            case { Count: 1 } when SelectedItems[0] is { } selected:
                {
                    SelectedContent = selected;
                    SelectedContentTemplate = ItemTemplate;
                    SelectedContentTemplateSelector = ItemTemplateSelector;
                    break;
                }
            // Two or more items show the count text; for example, three selected items pass 3 to
            // the localized format. The templates are cleared so the string is not rendered
            // through the item templates.
            default:
                {
                    SelectedContent = FormatSomeSelected(SelectedItems);
                    SelectedContentTemplate = null;
                    SelectedContentTemplateSelector = null;
                    break;
                }
        }
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Fetches the localized format and passes the list's Count as argument 0, formatted with the
    /// current culture.
    /// </summary>
    internal static string FormatSomeSelected(IList selected) { string format = Locator.GetRequiredService<ILocalizer>()[LocalizationKey.ItemsSelected_Some]; return string.Format(CultureInfo.CurrentCulture, format, selected.Count); }

    #endregion
}
