/*
 * Hosts an image editor whose crop adorner stays in two-way sync with the view model's X, Y, Width
 * and Height strings through one Rect dependency property. Adorner drags write CropRegion, and the
 * multi-binding carries that back to the view model. View-model edits reach CropRegion through the
 * binding, and its change callback moves the adorner. When the editor's current image changes, the
 * crop tool is run, unparsable view-model values get defaults, and the resulting region is kept as
 * the tool's reset rectangle. The dialog registers itself as the editor's tool settings container,
 * with empty Show and Hide.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using INPUT.Controls;
using INPUT.Converters;
using INPUT.ViewModels.Dialogs.Nodes;
using Telerik.Windows.Controls;
using Telerik.Windows.Imaging.Tools;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.Tools;
using Telerik.Windows.Media.Imaging.Tools.UI;

namespace INPUT.Views.Dialogs.Nodes;

public partial class CropSettingsDialog : UserControl, IToolSettingsContainer
{
	/// <summary>
	/// Every change to CropRegion, whether from the binding or from the adorner, is pushed into the
	/// adorner's rectangle.
	/// </summary>
	public static readonly DependencyProperty CropRegionProperty = DependencyProperty.Register(nameof(CropRegion), typeof(Rect), typeof(CropSettingsDialog), new PropertyMetadata(default(Rect), (o, e) =>
	{
		var view = (CropSettingsDialog)o;

		view.Tool.CropRect = (Rect)e.NewValue;
	}));

	public Rect CropRegion
	{
		get => (Rect)GetValue(CropRegionProperty);
		set => SetValue(CropRegionProperty, value);
	}

	private CropRectTool Tool { get; } = new CropRectTool();

	public CropSettingsDialog()
	{
		InitializeComponent();

		// IntegerRectMultiValueConverter joins the four view-model strings into one Rect. TwoWay
		// lets adorner edits split back into those properties, which are resolved against the
		// DataContext.
		SetBinding(CropRegionProperty, new MultiBinding
		{
			Mode = BindingMode.TwoWay,
			Converter = new IntegerRectMultiValueConverter(),
			Bindings =
			{
				new Binding(nameof(CropSettingsViewModel.X))
				{
					Mode = BindingMode.TwoWay,
				},
				new Binding(nameof(CropSettingsViewModel.Y))
				{
					Mode = BindingMode.TwoWay,
				},
				new Binding(nameof(CropSettingsViewModel.Width))
				{
					Mode = BindingMode.TwoWay,
				},
				new Binding(nameof(CropSettingsViewModel.Height))
				{
					Mode = BindingMode.TwoWay,
				},
			}
		});

		ImageEditor.History.CurrentImageChanged += History_CurrentImageChanged;

		ImageEditor.ToolSettingsContainer = this;

		// SetCurrentValue is used instead of the setter so that the multi-binding on CropRegion is
		// not replaced.
		Tool.CropAdorner.CropRectChanged += (_, _) =>
		{
			SetCurrentValue(CropRegionProperty, Tool.CropRect);
		};
	}

	private void History_CurrentImageChanged(object sender, EventArgs e)
	{
		// Does nothing unless a CropSettingsViewModel is the DataContext and the editor has a
		// current image.
		if (DataContext is not CropSettingsViewModel viewModel)
			return;

		if (ImageEditor.History.CurrentImage is not { } image)
			return;

		ImageEditor.ScaleFactor = 0.01;

		ImageEditor.ExecuteTool(Tool);

		SetCurrentValue(viewModel, image);

		// This runs after the defaults are applied, so ResetSettings returns the adorner to this
		// region.
		Tool.InitialRect = CropRegion;
	}

	private class CropRectTool : CropTool
	{
		public CropRectTool()
		{
			// Reads CropTool's private cropAdorner field by reflection. A missing field or a wrong
			// type throws, so construction fails at once.
			if (typeof(CropTool).GetField("cropAdorner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this) is not CropAdorner cropAdorner)
				throw new InvalidOperationException($"{typeof(CropTool)} -> cropAdorner");

			CropAdorner = cropAdorner;

			CropAdorner.Loaded += CropAdornerLoaded;
		}

		private void CropAdornerLoaded(object sender, RoutedEventArgs e)
		{
			// When the adorner loads, the first Canvas found inside it is removed from its parent
			// panel. If there is no Canvas or no parent, nothing happens.
			if (CropAdorner.FindChildByType<Canvas>() is not { } grid)
				return;

			if (grid.GetParent<Panel>() is not { } panel)
				return;

			panel.Children.Remove(grid);
		}

		public CropAdorner CropAdorner { get; }

		public Rect InitialRect { get; set; }

		public Rect CropRect
		{
			get => CropAdorner.CropRect;
			set => CropAdorner.CropRect = value;
		}

		public override void ResetSettings()
		{
			base.ResetSettings();

			// Reset goes back to InitialRect instead of whatever the base reset leaves.
			CropAdorner.CropRect = InitialRect;
		}
	}

	/// <summary>
	/// Each axis is checked separately. If either value of a pair fails to parse, both are replaced
	/// with a centered 80% span. For a width of 999: X = (int)99.9 = "99" and Width = (int)799.2 =
	/// "799".
	/// </summary>
	internal static void SetCurrentValue(CropSettingsViewModel viewModel, RadBitmap image)
	{
		if (!int.TryParse(viewModel.Width, out _)
		    || !int.TryParse(viewModel.X, out _))
		{
			viewModel.X = $"{(int)(image.Width * 0.1)}";
			viewModel.Width = $"{(int)(image.Width * 0.8)}";
		}

		if (!int.TryParse(viewModel.Height, out _)
		    || !int.TryParse(viewModel.Y, out _))
		{
			viewModel.Y = $"{(int)(image.Height * 0.1)}";
			viewModel.Height = $"{(int)(image.Height * 0.8)}";
		}
	}

	void IToolSettingsContainer.Hide() { }

	void IToolSettingsContainer.Show(ITool tool, Action applyCallback, Action cancelCallback) { }

	private void ImageEditor_ScaleFactorChanged(object sender, EventArgs e)
	{
		if (ImageEditor.History.CurrentImage is not null)
		{
			// Raises ScaleFactor to at least the fit-to-max scale, capped at 1. For a 2000×1000
			// image with MaxWidth 500 and MaxHeight 400, that is min(0.4, 0.25) = 0.25.
			ImageEditor.ScaleFactor = Math.Max(ImageEditor.ScaleFactor, Math.Min(Math.Min(1, ImageEditor.MaxHeight / ImageEditor.History.CurrentImage.Height), Math.Min(1, ImageEditor.MaxWidth / ImageEditor.History.CurrentImage.Width)));
		}
	}
}
