namespace INPUT.ViewModels.Settings;

[AttributeUsage(AttributeTargets.Property)]
internal class ReorderableListAttribute
    : Attribute
{
    public string? DisplayMemberPath
    {
        get;
        set;
    }

    /// <summary>
    /// Leaves DisplayMemberPath null, which matches Default.
    /// </summary>
    public ReorderableListAttribute ()
    {
    }

    public ReorderableListAttribute (string displayMemberPath) => DisplayMemberPath = displayMemberPath;

    /// <summary>
    ///     When overridden in a derived class, returns whether the value of this instance is the default value for the
    ///     derived class.
    /// </summary>
    /// <returns>true if this instance is the default attribute for the class; otherwise, false.</returns>
    public override bool IsDefaultAttribute () => Equals(Default);

    public static ReorderableListAttribute Default
    {
        get;
    } = new();
}
