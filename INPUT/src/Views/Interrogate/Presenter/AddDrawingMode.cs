/*
 * Drawing tools for the presenter: pen, ellipse, rectangle, arrow and erase, plus None.
 */
namespace INPUT.Views.Interrogate.Presenter;

public enum AddDrawingMode
{
    None,
    Pen,
    Ellipse,
    Rectangle,
    Arrow,
    Erase,
}
