/*
 * Marks a property with dialog settings: a description, dialog name, view model type and a flag to
 * hide it for stream input nodes. A shared parameterless instance is the default used for
 * comparison.
 */
namespace INPUT.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class DialogButtonAttribute : Attribute
    {
        public static DialogButtonAttribute Default { get; } = new DialogButtonAttribute();

        public DialogButtonAttribute() : this(string.Empty) { }

        public DialogButtonAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }

        public string DialogName { get; set; }

        public bool HideForStreamInputNode { get; set; }

        public Type DialogViewModelType { get; set; }

        public override bool IsDefaultAttribute()
        {
            // Attribute.Equals compares field values, so any instance with an empty description
            // and unset properties counts as default.
            return this.Equals(Default);
        }
    }
}
