/*
 * A user control whose markup is loaded by InitializeComponent and which exposes a bindable Jobs
 * dependency property, defaulting to null, that accepts any non-generic IEnumerable.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class ProcessingJobsList : UserControl
{
    public static readonly DependencyProperty JobsProperty = DependencyProperty.Register(nameof(Jobs),
        typeof(IEnumerable), typeof(ProcessingJobsList), new PropertyMetadata(null));

    public IEnumerable Jobs
    {
        get => (IEnumerable)GetValue(JobsProperty);
        set => SetValue(JobsProperty, value);
    }

    public ProcessingJobsList()
    {
        InitializeComponent();
    }
}
