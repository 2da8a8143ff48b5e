/*
 * Provides a page navigator with pages numbered from 1 to TotalPages. CurrentPage binds two-way by
 * default, so changes made through the routed NextPage, PreviousPage and SelectPage commands flow
 * back to the bound source. The converter turns the current page and the total into the window of
 * page numbers to display.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace INPUT.Controls;

public partial class Pagination : Control
{
    /// <summary>
    /// The commands are static and bound per instance in the constructor, so an element inside the
    /// control can raise them and they route up to this control.
    /// </summary>
    public static readonly RoutedCommand NextPage = new();
    public static readonly RoutedCommand PreviousPage = new();
    public static readonly RoutedCommand SelectPage = new();

    public static readonly DependencyProperty TotalPagesProperty =
        DependencyProperty.Register(nameof(TotalPages), typeof(int), typeof(Pagination));

    public int TotalPages
    {
        get => (int)GetValue(TotalPagesProperty);
        set => SetValue(TotalPagesProperty, value);
    }

    public static readonly DependencyProperty CurrentPageProperty =
        DependencyProperty.Register(nameof(CurrentPage), typeof(int), typeof(Pagination),
            new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public int CurrentPage
    {
        get => (int)GetValue(CurrentPageProperty);
        set => SetValue(CurrentPageProperty, value);
    }

    public Pagination()
    {
        CommandBindings.Add(new CommandBinding(NextPage, OnNextPage, CanNextPage));
        CommandBindings.Add(new CommandBinding(PreviousPage, OnPreviousPage, CanPreviousPage));
        CommandBindings.Add(new CommandBinding(SelectPage, OnSelectPage, CanSelectPage));
    }

    private void OnNextPage(object sender, ExecutedRoutedEventArgs e)
    {
        // Repeats the CanNextPage test so CurrentPage stays at or below TotalPages even if the
        // handler runs without that check.
        if (CurrentPage < TotalPages)
        {
            CurrentPage = CurrentPage + 1;
        }
    }

    private void CanNextPage(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CurrentPage < TotalPages;
    }

    private void OnPreviousPage(object sender, ExecutedRoutedEventArgs e)
    {
        if (CurrentPage > 1)
        {
            CurrentPage = CurrentPage - 1;
        }
    }


    private void CanPreviousPage(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CurrentPage > 1;
    }

    private void OnSelectPage(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.Parameter is int page)
        {
            CurrentPage = page;
        }
    }

    private void CanSelectPage(object sender, CanExecuteRoutedEventArgs e)
    {
        // Refuses the page already shown and any number outside 1..TotalPages; a parameter that is
        // not an int, such as a plain string from XAML, is also refused.
        e.CanExecute = e.Parameter is int page && page != CurrentPage && page >= 1 && page <= TotalPages;
    }
}

public class PaginationPagesConverter : IMultiValueConverter
{
    public const int ShownPages = 5;

    /// <summary>
    /// Expects values[0] as the current page and values[1] as the total page count. A wrong count,
    /// wrong types, or a current page below 1 give an empty array.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null)
        {
            return Array.Empty<int>();
        }

        if (values.Length != 2)
        {
            return Array.Empty<int>();
        }

        var current = values[0];
        var page = values[1];

        if ((current is int currentPage) &&
            (page is int totalPages))
        {
            if (currentPage <= 0)
            {
                return Array.Empty<int>();
            }

            var canExtendLeft = true;
            var canExtendRight = true;
            int start;
            int end;

            // Aims for two pages on each side of the current one, clipped to 1 and totalPages; a
            // side that had to be clipped is marked so it cannot grow later.
            if (currentPage <= 2)
            {
                canExtendLeft = false;
                start = 1;
            }
            else
            {
                start = currentPage - 2;
            }

            if (currentPage + 2 < totalPages)
            {
                end = currentPage + 2;
            }
            else
            {
                canExtendRight = false;
                end = totalPages;
            }

            // If neither side was clipped the window already holds five pages, so only a clipped
            // window gets here, and the shortfall goes to the unclipped side. Current 9 of 10
            // gives 7..10, so start drops to 6. Current 1 of 10 gives 1..3, which grows to 1..5.
            // In 1 of 2, both sides are clipped and 1..2 stays.
            if (end - start + 1 < ShownPages)
            {
                var remaining = Math.Abs(ShownPages - (end - start + 1));

                if (canExtendRight)
                {
                    end = end + remaining;
                    end = Math.Min(end, totalPages);
                }
                else if (canExtendLeft)
                {
                    start = start - remaining;
                    start = Math.Max(start, 1);
                }
            }

            // With totalPages 0 and current 1, end is 0, so the range is empty.
            return Enumerable.Range(start, end - start + 1).ToArray();
        }

        return Array.Empty<int>();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
