/*
 * Attribute that attaches one string to any code element. Two instances are equal when their
 * strings match, and an instance counts as default when its string is empty, like the shared
 * Default.
 */
using System;

namespace INPUT.Common.ComponentModel
{
    [AttributeUsage(AttributeTargets.All)]
    public class ValueAttribute : Attribute
    {
        public static ValueAttribute Default { get; } = new ValueAttribute();

        public ValueAttribute(string value)
        {
            Value = value;
        }

        public ValueAttribute() : this(string.Empty) { }

        public string Value { get; private set; }

        public override bool Equals(object? obj)
        {
            if (obj == this)
            {
                return true;
            }

            var other = obj as ValueAttribute;
            // The cast also accepts derived attribute types, so a subclass with the same string
            // compares equal.
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }
    }
}
