using INPUT.Lib.Common.Licensing;

namespace INPUT.ViewModels.Nodes;

/// <summary>
///	Used to apply additional metadata to nodes.
/// </summary>
[AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
public class NodeDescriptionAttribute( LicenseFeature feature ) : Attribute
{
	/// <summary>
	/// The numeric value of the feature sets the default for Invert, and an explicit Invert setting
	/// on the attribute overrides it.
	/// </summary>
	public LicenseFeature Feature { get; } = feature;

	/// <summary>
	/// Indicates the license feature indicates what the node is <b>NOT</b> rather than what it is.
	/// </summary>
	public Boolean Invert { get; set; } = (Int32)feature is >= 3 and <= 14 or >= 17 and <= 34 or 38;
}
