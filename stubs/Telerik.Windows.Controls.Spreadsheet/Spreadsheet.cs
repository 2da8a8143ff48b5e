// Stand-in for Telerik UI for WPF's spreadsheet (not served here): only the types and members the app uses.
// A workbook holds named worksheets; the control shows a workbook and lists the format providers registered with
// it (the stand-in registers none, so no file format is imported).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet.Layers;
using Telerik.Windows.Controls.Spreadsheet.Worksheets.Layers;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.Model;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    public class Worksheet
    {
        public Worksheet(string name) => Name = name;

        public string Name { get; set; }
    }

    public class Workbook
    {
        public Workbook() => Worksheets = new Collection<Worksheet>();

        public Collection<Worksheet> Worksheets { get; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    public interface IWorkbookFormatProvider
    {
        string Name { get; }
        IEnumerable<string> SupportedExtensions { get; }
        bool CanImport { get; }
        bool CanExport { get; }
        Workbook Import(Stream input);
        void Export(Workbook workbook, Stream output);
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Layers
{
    public abstract class UILayer
    {
        public virtual string Name => GetType().Name;
    }

    public class UILayerStack<T> : Collection<T> where T : UILayer
    {
        /// <summary>Removes the layer with the given name; false when there is none.</summary>
        public bool Remove(string name)
        {
            var layer = this.FirstOrDefault(l => l.Name == name);
            return layer != null && Remove(layer);
        }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Worksheets.Layers
{
    public abstract class WorksheetUILayerBase : UILayer
    {
    }

    public class DataValidationRibbonTabLayer : WorksheetUILayerBase
    {
    }

    public class WorksheetUILayersBuilder
    {
        public virtual void BuildUILayers(UILayerStack<WorksheetUILayerBase> uiLayers)
        {
            uiLayers.Add(new DataValidationRibbonTabLayer());
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadSpreadsheet : Control
    {
        public static readonly DependencyProperty WorkbookProperty = DependencyProperty.Register(
            nameof(Workbook), typeof(Workbook), typeof(RadSpreadsheet), new PropertyMetadata(null));

        public Workbook? Workbook
        {
            get => (Workbook?)GetValue(WorkbookProperty);
            set => SetValue(WorkbookProperty, value);
        }

        public IEnumerable<IWorkbookFormatProvider> FormatProviders { get; } = new List<IWorkbookFormatProvider>();

        public WorksheetUILayersBuilder WorksheetUILayersBuilder { get; set; } = new();
    }
}
