/*
 * Chooses whether fonts are compared by size, by family, or both.
 */
namespace INPUT.Models;

public enum FontComparisonType
{
    FontSize,
    FontFamily,
    Both,
}
