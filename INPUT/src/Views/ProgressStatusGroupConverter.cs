using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using INPUT.Converters;
using INPUT.ViewModels;

namespace INPUT.Views
{
    /// <summary>
    /// Converts a <see cref="ProgressState"/> value to the state used to group it.
    /// </summary>
    internal class ProgressStatusGroupConverter : MarkupValueConverter, IComparer
    {
        /// <summary>
        /// Converts a <see cref="ProgressState"/> value to the state used to group it.
        /// </summary>
        public override object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null value or any state other than Processing falls into the Success group, so
            // there are only two groups.
            var state = (ProgressState?)value;

            if (state == ProgressState.Processing)
                return ProgressState.Processing;

            return ProgressState.Success;
        }

        /// <summary>
        /// A shared instance for use as a group sort comparer from XAML.
        /// </summary>
        public static IComparer GroupSort { get; } = new ProgressStatusGroupConverter();

        /// <summary>
        /// Orders only by whether a group is Processing. Two Processing groups give -1 both ways,
        /// and all other pairs are equal, so their order is left as it was.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            if (x is CollectionViewGroup xCvg
                && xCvg.Name is ProgressState xState
                && xState == ProgressState.Processing)
            {
                return -1; // put the processing state at the top
            }

            if (y is CollectionViewGroup yCvg
                && yCvg.Name is ProgressState state
                && state == ProgressState.Processing)
            {
                return 1; // put the processing state at the top
            }

            return 0;
        }
    }
}
