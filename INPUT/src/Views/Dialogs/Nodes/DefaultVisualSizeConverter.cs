/*
 * Multi-value converter that expects [AudioVisualizationBase, bool preserveAspectRatio] and
 * returns the visualization's DefaultSize for that flag. Any other count or type returns
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using INPUT.Converters;
using INPUT.Lib.NodeData.Audio;

namespace INPUT.Views.Dialogs.Nodes;

public class DefaultVisualSizeConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
		var result = DependencyProperty.UnsetValue;
		
		if (values?.Length == 2)
		{
			if (values[0] is AudioVisualizationBase visualization && values[1] is bool preserveAspectRatio)
			{
				result = visualization.DefaultSize(preserveAspectRatio);
			}
		}

		return result;
    }
}
