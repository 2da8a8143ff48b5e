using System.Windows;

namespace INPUT.Utilities
{
    /// <summary>
    /// Binding-friendly attached properties for description text on various WPF elements.
    /// </summary>
    internal static class Description
    {
        /// <summary>
        /// Gets or sets the description text associated with an element.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(Description), new PropertyMetadata(null));

        /// <summary>
        /// Attached property setter for <see cref="TextProperty"/>.
        /// </summary>
        public static void SetText(DependencyObject element, string value)
        {
            // Binding can target this attached property from XAML for any DependencyObject.
            element.SetValue(TextProperty, value);
        }

        /// <summary>
        /// Attached property getter for <see cref="TextProperty"/>.
        /// </summary>
        public static string GetText(DependencyObject element)
        {
            // Returns null when no text has been set, the registered default.
            return (string)element.GetValue(TextProperty);
        }
    }
}
