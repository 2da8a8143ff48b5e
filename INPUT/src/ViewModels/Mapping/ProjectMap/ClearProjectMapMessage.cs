/*
 * Declares a memberless record whose instances carry no data and compare equal.
 */
namespace INPUT.ViewModels.Mapping.ProjectMap
{
    public record ClearProjectMapMessage;
}
