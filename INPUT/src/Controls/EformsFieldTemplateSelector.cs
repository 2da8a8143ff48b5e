/*
 * Picks a display template for an EformField by its FieldType, returning one of four template
 * properties that callers assign.
 */
using Norderio.Partner.Api.Client.Eforms.Model;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

public class EformsFieldTemplateSelector : DataTemplateSelector
{
    public DataTemplate HeaderTemplate { get; set; }

    public DataTemplate TextTemplate { get; set; }

    public DataTemplate TextInputTemplate { get; set; }

    public DataTemplate DateSignatureTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is EformField field && field.FieldType is { } type)
        {
            switch (type)
            {
                case FieldType.Header:
                    return HeaderTemplate;

                case FieldType.Text:
                    return TextTemplate;

                case FieldType.TextInput:
                    return TextInputTemplate;

                case FieldType.DateSignature:
                    return DateSignatureTemplate;
            }
        }

        // The base selector's result is returned for items that are not an EformField, that have
        // no FieldType, or that have another field type. An unset template property also yields
        // null.
        return base.SelectTemplate(item, container);
    }
}
