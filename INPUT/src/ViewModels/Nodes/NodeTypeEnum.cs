/*
 * Node category: standard or advanced.
 */
namespace INPUT.ViewModels.Nodes;

public enum NodeTypeEnum
{
    Standard,
    Advanced,
}
