// Stand-in for Telerik UI for WPF's image editor (Telerik.Windows.Controls.ImageEditor, not served here): only the
// types and members the app uses. The editor shows its current image scaled by ScaleFactor, keeps an image history,
// and runs tools; the crop tool crops the image to its adorner's rectangle, the resize tool scales it.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.Tools;
using Telerik.Windows.Media.Imaging.Tools.UI;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Media.Imaging.Tools")]

namespace Telerik.Windows.Media.Imaging
{
    public class RadBitmap
    {
        public RadBitmap(BitmapSource source)
        {
            Bitmap = source;
        }

        /// <summary>Renders the element into a bitmap at its laid-out size (measured and arranged first if it has none).</summary>
        public RadBitmap(UIElement element)
        {
            if (element.RenderSize.IsEmpty || element.RenderSize.Width == 0 || element.RenderSize.Height == 0)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                element.Arrange(new Rect(element.DesiredSize));
            }

            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(element.RenderSize.Width)), Math.Max(1, (int)Math.Ceiling(element.RenderSize.Height)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            Bitmap = bitmap;
        }

        public BitmapSource Bitmap { get; }
        public int Width => Bitmap.PixelWidth;
        public int Height => Bitmap.PixelHeight;
    }

    /// <summary>
    /// This history has no Redo, unlike the one in Telerik's image editor.
    /// </summary>
    public class ImageHistory
    {
        private readonly Stack<RadBitmap> _Undo = new();
        private RadBitmap? _Current;

        public RadBitmap? CurrentImage => _Current;

        public bool CanUndo => _Undo.Count > 0;

        public event EventHandler? CurrentImageChanged;

        public void SetCurrentImage(RadBitmap? image, bool addToHistory = true)
        {
            if (addToHistory && _Current != null) _Undo.Push(_Current);
            _Current = image;
            CurrentImageChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Undo()
        {
            if (_Undo.Count == 0) return;
            _Current = _Undo.Pop();
            CurrentImageChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Clear() => _Undo.Clear();
    }
}

namespace Telerik.Windows.Media.Imaging.Tools
{
    public interface ITool
    {
        bool IsPreviewOnly { get; }
        void AttachUI(Telerik.Windows.Controls.RadImageEditor imageEditor);
        void DetachUI();
        RadBitmap GetResult();
        void ResetSettings();
    }

    public interface IToolSettingsContainer
    {
        void Show(ITool tool, Action applyCallback, Action cancelCallback);
        void Hide();
    }

    public abstract class ToolBase : DependencyObject, ITool
    {
        protected Telerik.Windows.Controls.RadImageEditor? ImageEditor { get; private set; }

        public virtual bool IsPreviewOnly => false;

        public virtual void AttachUI(Telerik.Windows.Controls.RadImageEditor imageEditor) => ImageEditor = imageEditor;

        public virtual void DetachUI() => ImageEditor = null;

        public abstract RadBitmap GetResult();

        public virtual void ResetSettings()
        {
        }
    }

    /// <summary>Crops the current image to the crop adorner's rectangle (in image pixels).</summary>
    public class CropTool : ToolBase
    {
        private readonly CropAdorner cropAdorner = new();

        public override void AttachUI(Telerik.Windows.Controls.RadImageEditor imageEditor)
        {
            base.AttachUI(imageEditor);
            if (imageEditor.History.CurrentImage is { } image && cropAdorner.CropRect.IsEmpty)
            {
                cropAdorner.CropRect = new Rect(0, 0, image.Width, image.Height);
            }
        }

        public override RadBitmap GetResult()
        {
            var image = ImageEditor?.History.CurrentImage ?? throw new InvalidOperationException("No image to crop.");
            var r = Rect.Intersect(cropAdorner.CropRect, new Rect(0, 0, image.Width, image.Height));
            if (r.IsEmpty || r.Width < 1 || r.Height < 1) return image;
            return new RadBitmap(new CroppedBitmap(image.Bitmap, new Int32Rect((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height)));
        }

        public override void ResetSettings()
        {
            if (ImageEditor?.History.CurrentImage is { } image) cropAdorner.CropRect = new Rect(0, 0, image.Width, image.Height);
        }
    }

    /// <summary>Scales the current image to Width x Height pixels.</summary>
    public class ResizeTool : ToolBase
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public override RadBitmap GetResult()
        {
            var image = ImageEditor?.History.CurrentImage ?? throw new InvalidOperationException("No image to resize.");
            if (Width <= 0 || Height <= 0) return image;
            return new RadBitmap(new TransformedBitmap(image.Bitmap, new ScaleTransform((double)Width / image.Width, (double)Height / image.Height)));
        }
    }
}

namespace Telerik.Windows.Media.Imaging.Tools.UI
{
    public class CropAdorner : Control
    {
        public static readonly DependencyProperty CropRectProperty = DependencyProperty.Register(
            nameof(CropRect), typeof(Rect), typeof(CropAdorner),
            new PropertyMetadata(Rect.Empty, (d, _) => ((CropAdorner)d).CropRectChanged?.Invoke(d, EventArgs.Empty)));

        public Rect CropRect
        {
            get => (Rect)GetValue(CropRectProperty);
            set => SetValue(CropRectProperty, value);
        }

        public event EventHandler? CropRectChanged;
    }
}

namespace Telerik.Windows.Controls
{
    public class RadImageEditor : Control
    {
        public static readonly DependencyProperty ScaleFactorProperty = DependencyProperty.Register(
            nameof(ScaleFactor), typeof(double), typeof(RadImageEditor),
            new PropertyMetadata(1d, (d, _) => ((RadImageEditor)d).ScaleFactorChanged?.Invoke(d, EventArgs.Empty)));

        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            nameof(Image), typeof(RadBitmap), typeof(RadImageEditor),
            new PropertyMetadata(null, (d, e) => ((RadImageEditor)d).History.SetCurrentImage((RadBitmap?)e.NewValue, false)));

        private ITool? _ActiveTool;

        public ImageHistory History { get; } = new();

        public RadBitmap? Image
        {
            get => (RadBitmap?)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public double ScaleFactor
        {
            get => (double)GetValue(ScaleFactorProperty);
            set => SetValue(ScaleFactorProperty, value);
        }

        public IToolSettingsContainer? ToolSettingsContainer { get; set; }

        public event EventHandler? ScaleFactorChanged;

        public void ExecuteTool(ITool tool)
        {
            CancelTool();
            _ActiveTool = tool;
            tool.AttachUI(this);
            ToolSettingsContainer?.Show(tool, CommitTool, CancelTool);
        }

        /// <summary>Applies the active tool's result to the image history.</summary>
        public void CommitTool()
        {
            if (_ActiveTool is not { } tool) return;
            if (!tool.IsPreviewOnly) History.SetCurrentImage(tool.GetResult());
            EndTool();
        }

        public void CancelTool()
        {
            if (_ActiveTool != null) EndTool();
        }

        private void EndTool()
        {
            _ActiveTool?.DetachUI();
            _ActiveTool = null;
            ToolSettingsContainer?.Hide();
        }
    }

    public class ImageToolItem : ContentControl
    {
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            nameof(CommandParameter), typeof(object), typeof(ImageToolItem));

        public object? CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }

    public class ImageToolsSection : ItemsControl
    {
    }

    public class RadImageEditorUI : Control
    {
        public RadImageEditorUI() => ImageToolsSections = new ObservableCollection<ImageToolsSection>();

        public RadImageEditor ImageEditor { get; } = new();

        public ObservableCollection<ImageToolsSection> ImageToolsSections { get; }

        public RadBitmap? Image
        {
            get => ImageEditor.Image;
            set => ImageEditor.Image = value;
        }
    }
}
