/*
 * Picks a data template for each file-list node by its runtime type, using templates assigned at
 * initialisation, and returns null for any item that matches none of the tested types.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Nodes;

namespace INPUT.Controls.FileList
{
  public class FileListTemplateSelector : DataTemplateSelector
  {
    public DataTemplate FileGroupTemplate { get; init; }

    public DataTemplate FileNodeTemplate { get; init; }

    public DataTemplate ImageSequenceTemplate { get; init; }

    public DataTemplate MarkerNodeTemplate { get; init; }

    public DataTemplate NarrativeReportTemplate { get; init; }

    public DataTemplate PdfFileNodeTemplate { get; init; }

    public DataTemplate SpreadsheetFileTemplate { get; init; }

    public DataTemplate StreamNodeTemplate { get; init; }

    public override DataTemplate SelectTemplate( object item, DependencyObject container )
    {
      // The first matching test wins, so a more specific type has to be tested before any base
      // type it derives from.
      if ( item is FileGroupInputNode )
      {
        return FileGroupTemplate;
      }

      if ( item is StreamInputNode )
      {
        return StreamNodeTemplate;
      }

      if ( item is MarkerInputNode )
      {
        return MarkerNodeTemplate;
      }

      if ( item is ImageSequenceInputNode )
      {
        return ImageSequenceTemplate;
      }

      if ( item is PdfFileInputNode )
      {
        return PdfFileNodeTemplate;
      }

      if ( item is SpreadsheetFileInputNode )
      {
        return SpreadsheetFileTemplate;
      }

      // Tested after the PDF, spreadsheet and image-sequence cases; if those types derive from
      // FileInputNode, moving this test earlier would hide their own templates.
      if ( item is FileInputNode )
      {
        return FileNodeTemplate;
      }

      if ( item is NarrativeReportNode )
      {
        return NarrativeReportTemplate;
      }

      return null;
    }
  }
}
