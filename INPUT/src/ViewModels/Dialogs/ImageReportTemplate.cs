/*
 * Image report templates: none, basic, or one that includes the project map.
 */
namespace INPUT.ViewModels.Dialogs;

public enum ImageReportTemplate
{
    None,
    Basic,
    ProjectMap,
}
