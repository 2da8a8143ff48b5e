/*
 * Lists form kinds; None is zero and so the default value.
 */
namespace INPUT.Models;

public enum FormType
{
    None,
    Fields,
    Image,
    Pdf,
}
