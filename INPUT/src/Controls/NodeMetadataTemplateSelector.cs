/*
 * Chooses the DataTemplate for a metadata row. Each MetadataRow is mapped by its Editor value to
 * one of the template properties set on the selector. Any other item, or an editor value without
 * its own template, gets Default.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using INPUT.Models;
using INPUT.ViewModels;

namespace INPUT.Controls;

/// <summary>
/// Picks the template for a <see cref="MetadataRow"/> based on its editor type.
/// </summary>
public class NodeMetadataTemplateSelector : DataTemplateSelector
{
    public DataTemplate Default { get; set; }
    public DataTemplate TextField { get; set; }
    public DataTemplate DateTime { get; set; }
    public DataTemplate LocationDecimal { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is MetadataRow row)
        {
            return row.Editor switch
            {
                EditorType.TextField => TextField,
                EditorType.DateTime => DateTime,
                EditorType.LocationDecimal => LocationDecimal,
                _ => Default
            };
        }

        return Default;
    }
}
