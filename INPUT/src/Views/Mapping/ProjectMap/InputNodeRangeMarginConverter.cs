/*
 * Maps a node's date range onto a bar of the given pixel width, returning left and right margins
 * that place it within the visible date range.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Mvvm;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Mapping.ProjectMap;

public class InputNodeRangeMarginConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		// Any other shape of values, such as an unresolved binding, yields zero margins.
		if (values is not [BaseInputNode node, double width, DateRange visibleRange])
			return new Thickness(0);

		if (DateRange.FromNode(node, GetTimeZoneInfo()) is not { } range)
			return new Thickness(0);
		
		// With a visible range of 0h–10h, a width of 200 and a node at 2h–5h, the left margin is
		// 40 and the right margin is 100; a node that runs past the visible edges gets negative
		// margins.
		var leftMargin = (range.Start - visibleRange.Start) / visibleRange.Duration * width;
		var rightMargin = width - (range.End - visibleRange.Start) / visibleRange.Duration * width;

		return new Thickness(leftMargin, 0, rightMargin, 0);
	}
	
	/// <summary>
	/// In the designer the local time zone is used instead of the registered provider.
	/// </summary>
	private TimeZoneInfo GetTimeZoneInfo() => WpfMvvmExtensions.IsInDesignMode ? TimeZoneInfo.Local : Locator.GetRequiredService<ITimeZoneProvider>().Current;
	
	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
