/*
 * Merges a bound name string and a ReportTemplate into a copy of that template carrying the new
 * name. Any input that doesn't fit gives DependencyProperty.UnsetValue.
 */
using System.Globalization;
using System.Windows;

using INPUT.Converters;
using INPUT.ViewModels.NarrativeReport;

namespace INPUT.Views.NarrativeReport;

public class NewDocumentParameterConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null)
        {
            return DependencyProperty.UnsetValue;
        }

        // Index 0 must be the name and index 1 the template.
        if (values.Length != 2)
        {
            return DependencyProperty.UnsetValue;
        }

        string? name = values[0] as string;
        if (name is null)
        {
            return DependencyProperty.UnsetValue;
        }

        ReportTemplate? template = values[1] as ReportTemplate;
        if (template is null)
        {
            return DependencyProperty.UnsetValue;
        }

        // The with expression makes a new copy and leaves the bound template unchanged.
        return template with { Name = name };
    }
}
