/*
 * Code-behind for the report-export page; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Views.VfrLightboard;

public partial class ExportReportPage : Page
{
    public ExportReportPage()
    {
        InitializeComponent();
    }
}
