/*
 * Marker attribute that can only be placed on classes and carries no data.
 */
using System;

namespace INPUT.Lib.Arguments
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class UniqueOptionAttribute : Attribute
    {
    }
}
