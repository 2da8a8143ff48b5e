using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Localization;
using INPUT.Properties;
using System.Collections;
using System.Diagnostics;
using System.Windows.Markup;
using EnumMixins = INPUT.Localization.EnumMixins;

namespace INPUT.MarkupExtensions;

/// <summary>
/// Markup extension providing a list of name value pairs for the enum values
/// </summary>
[MarkupExtensionReturnType(typeof(IList))]
public class EnumValuesProvider : MarkupExtension
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public EnumValuesProvider() : base()
	{ }

    /// <summary>
    /// Constructor that takes an enum type as a parameter.
    /// </summary>
    /// <param name="enumType">The type of the enum to be processed.</param>
    public EnumValuesProvider(Type enumType) : this()
	{
		EnumType = enumType;
	}

	/// <summary>
	/// Gets or sets the type of the enum should be processed
	/// </summary>
	[ConstructorArgument("enumType")]
	public Type EnumType { get; set; } = null!;

	/// <summary>
	/// Gets or sets the value that should be ignored
	/// </summary>
	public object? IgnoredValue { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether or not the include enum value should be included in the result.
	/// </summary>
	public bool IncludeEmpty { get; set; }

	/// <summary>
	/// Gets or sets the enum value that should be used for the empty item.
	/// </summary>
	public object EmptyValue { get; set; } = null!;

	///<inheritdoc/>
	public override object ProvideValue(IServiceProvider serviceProvider)
    {
		// With no enum type set, the extension yields null rather than failing.
		if(EnumType is null)
		{
			return null!;
		}

		// Any non-enum type is rejected, since Enum.GetValues below only accepts enum types.
		if(!EnumType.IsEnum)
		{
			throw new InvalidOperationException();
		}

		var stringLocalizer = Locator.GetRequiredService<ILocalizer>();

		// Items keep the declaration order of the enum's values, each paired with its localized
		// display name.
		var result = Enum
			.GetValues(EnumType)
			.Cast<Enum>()
			.Select(x => new NameValue(GetDisplayName(x, stringLocalizer), x))
			.ToList();

		if (IncludeEmpty)
		{
			// The empty entry always goes first with a blank name. It is added before the ignore
			// filter, so an EmptyValue equal to IgnoredValue is removed as well.
			result.Insert(0, new("", EmptyValue));
		}

		// The ignored value is compared with Equals on each boxed value. The value must be of the
		// same enum type, because a plain integer never matches a boxed enum.
		var ignored = IgnoredValue;
		if(ignored is not null)
		{
			result.RemoveWhere(x => ignored.Equals(x.Value));
		}

		return result;
	}

	///<inheritdoc cref="EnumMixins.GetLocalizedDisplayName(Enum, ILocalizer)"/>
	internal static string GetDisplayName(Enum enumValue, ILocalizer stringLocalizer)
	{
		return EnumMixins.GetLocalizedDisplayName(enumValue, stringLocalizer);
	}
}

/// <summary>
/// Represents a name-value pair, where the name is a string and the value is an arbitrary object.
/// </summary>
[DebuggerDisplay("{Name} = {Value}")]
public partial class NameValue : ObservableObject
{
	/// <summary>
	/// The display name of the item.
	/// </summary>
	[ObservableProperty]
	private string _Name;

	/// <summary>
	/// The value of the item.
	/// </summary>
	[ObservableProperty]
	private object _Value;

	/// <summary>
	/// Initializes a new instance of the <see cref="NameValue"/> class with the specified name and value.
	/// </summary>
	public NameValue(string name, object value)
	{
		Name = name;
		Value = value;
	}
}
