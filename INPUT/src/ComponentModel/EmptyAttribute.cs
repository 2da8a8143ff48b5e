namespace INPUT.ComponentModel
{
    /// <summary>
    /// Marks a property whose given value stands for "empty", with the text shown for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class EmptyAttribute : Attribute
    {
        public EmptyAttribute(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; }

        public string Description { get; }
    }
}
