using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using INPUT.Lib.Extensions;
using Xceed.Wpf.Toolkit.Zoombox;

namespace INPUT.Themes.Controls;

public partial class ZoomboxDropDown
{
	public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(nameof(Target), typeof(Zoombox), typeof(ZoomboxDropDown), new PropertyMetadata(null));

	public Zoombox Target
	{
		get
		{
			return (Zoombox)GetValue(TargetProperty);
		}
		set
		{
			SetValue(TargetProperty, value);
		}
	}

	public ZoomboxDropDown()
	{
		// Read after InitializeComponent, which attaches the scope, and then given to the listed
		// elements, so their names resolve in the same scope as this control.
		InitializeComponent();
		INameScope scope = NameScope.GetNameScope(this);
		new DependencyObject[4] { ButtonContent, Reset, Fit, Fill }.ForEach(delegate(DependencyObject x)
		{
			NameScope.SetNameScope(x, scope);
		});
	}

	private void ResetSizeButton_Click(object sender, RoutedEventArgs e)
	{
		Zoombox target;
		if (!((target = Target) == null))
		{
			// Only a Viewbox whose child is a FrameworkElement can be measured; any other content
			// leaves the view unchanged.
			if (!(target.Content is Viewbox { Child: FrameworkElement child }))
			{
				return;
			}
			// Scale 1 with the child centred, e.g. a 200-wide child in an 800-wide Zoombox gets an
			// offset of 300.
			Target.ZoomTo(new ZoomboxView(1.0, (Target.ActualWidth - child.ActualWidth) / 2.0, (Target.ActualHeight - child.ActualHeight) / 2.0));
		}
	}
}
