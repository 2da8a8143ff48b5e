/*
 * Marker attribute that can be placed on properties only.
 */
namespace INPUT.ViewModels.Nodes;

[AttributeUsage(AttributeTargets.Property)]
public class CalculatedPropertyAttribute :
    Attribute
{
}
