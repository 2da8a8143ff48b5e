using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

using CommunityToolkit.Mvvm.ComponentModel;

using INPUT.Lib.ComponentModel;
using INPUT.Lib.Extensions;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;
using INPUT.Localization;
using INPUT.ViewModels.Nodes;

#pragma warning disable SA1600
namespace INPUT.ViewModels.Settings;

/// <summary>
/// Wraps one property of Source. Edits stay in Value until CommitValue writes them or RevertValue
/// restores the original.
/// </summary>
public abstract class Setting
    : ObservableValidator
{
    private readonly PropertyInfo _Property;
    private readonly object? _OriginalValue;
    private object? _Value;
    private bool _IsEnabled;
    private bool _IsForceDisabled;
    private bool _IsForceReadOnly;
    private bool _IsSettingReadonlyForLiteMode;

    protected Setting (PropertyInfo propertyInfo, object source, INPUT.Properties.ILocalizer stringLocalizer) 
    {
        ArgumentNullException.ThrowIfNull(propertyInfo);

        // The current and original values start as the same object. RevertValue compares against
        // this snapshot.
        _Value = _OriginalValue = (propertyInfo.GetValue(source))!;

        _Property = propertyInfo;
        StringLocalizer = stringLocalizer;
        Source = source;

        Name = GetDisplayName(propertyInfo);

        // ReadOnly and Disabled attributes on the property set the forced flags once, at
        // construction.
        if (propertyInfo.GetCustomAttribute<ReadOnlyAttribute>() is not null)
        {
            IsForceReadOnly = true;
        }

        if (propertyInfo.GetCustomAttribute<DisabledAttribute>() is not null)
        {
            IsForceDisabled = true;
        }
    }

    /// <summary>
    ///     Gets the source object providing the value for the setting.
    /// </summary>
    protected object Source { get; }

    private INPUT.Properties.ILocalizer StringLocalizer { get; }

    public bool IsSettingEnabled
    {
        get => _IsEnabled;
        set => SetProperty(ref _IsEnabled, value);
    }

    public bool IsForceDisabled
    {
        get => _IsForceDisabled;
        set => SetProperty(ref _IsForceDisabled, value);
    }

    public bool IsForceReadOnly
    {
        get => _IsForceReadOnly;

        set
        {
            // The IsSettingReadonly change notification is raised only when the flag actually
            // changed.
            if (SetProperty(ref _IsForceReadOnly, value))
            {
                OnPropertyChanged(nameof(IsSettingReadonly));
            }
        }
    }

    public bool IsSettingReadonlyForLiteMode
    {
        get => _IsSettingReadonlyForLiteMode;
        set => SetProperty(ref _IsSettingReadonlyForLiteMode, value);
    }

    /// <summary>
    /// Looks on the property first. Otherwise it takes the first interface of the declaring type
    /// that has a property with the same name and type carrying the attribute. Attributes on
    /// interfaces are not inherited through reflection.
    /// </summary>
    private static TAttribute? FindAttribute<TAttribute> (PropertyInfo? property)
        where TAttribute : Attribute
        => property?.GetCustomAttribute<TAttribute>() ??
           property?.DeclaringType?
               .GetInterfaces()
               .Select(interfaceType => new
                                        {
                                            interfaceType,
                                            property = interfaceType.GetProperty(property.Name)
                                        })
               .Where(a => a.property is not null && a.property.PropertyType == property.PropertyType)
               .Select(a => new
                            {
                                a.interfaceType,
                                a.property,
                                attribute = a.property.GetCustomAttribute<TAttribute>()
                            })
               .Where(a => a.attribute is not null)
               .Select(a => a.attribute)
               .FirstOrDefault();

    private bool _IsSettingReadonly;

    public bool IsSettingReadonly
    {
        get => _IsSettingReadonly;
        set => SetProperty(ref _IsSettingReadonly, value);
    }

    public bool IsLiteModeEditAllowed => FindAttribute<LiteModeEditable>(_Property) is not null;

    public string Name { get; }

    /// <summary>
    /// Gets the value of the setting
    /// </summary>
    [CustomValidation(typeof(Setting), nameof(ValidateValue))]
    public virtual object? Value
    {
        get => _Value;
        set => SetCurrentValue(value);
    }

    public static ValidationResult? ValidateValue (object? value, ValidationContext context)
    {
        var settings = (Setting)context.ObjectInstance;
        var results = new List<ValidationResult>();

        // Validates against the data annotations of the source property itself, so the wrapped
        // property's rules apply to the edited value. Only the first failure is reported.
        return !Validator.TryValidateValue(value, new ValidationContext(settings.Source)
                                                     {
                                                         MemberName = settings._Property.Name,
                                                     }, results, settings._Property.GetCustomAttributes<ValidationAttribute>())
            ? results.FirstOrDefault()
            : ValidationResult.Success;
    }

    /// <summary>
    ///     Gets the collection that will contains this instance of a setting and groups it in a
    ///     list of related settings for use when there are similar task properties on multiple
    ///     tasks in the project.
    /// </summary>
    public IList<Setting> Container
    {
        get;
        internal set;
    } = null!;

    /// <summary>
    ///     Converts the value to commit to the type of the property and writes it to the source when the property is writable.
    /// </summary>
    public void CommitValue ()
    {
        // Subclasses may shape the value here. A null result skips conversion.
        object? value = GetValueToCommit();

        if (value is not null)
        {
            // Nullable types are unwrapped because Convert.ChangeType cannot target Nullable. For
            // example, int? becomes int.
            Type type = GetActiveType(_Property.PropertyType);
            try
            {
                value = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                // If conversion fails, the property type's default is written instead, for example
                // 0 for int or null for a nullable type.
                value = INPUT.Lib.Extensions.TypeMixins.GetDefaultValue(_Property.PropertyType);
            }
        }

        // Non-writable properties are left untouched, and no error is raised.
        if (_Property.CanWrite)
        {
            _Property.SetValue(Source, value);
        }
    }

    /// <summary>
    ///     Reverts any uncommitted changed back to their default values.
    /// </summary>
    public void RevertValue ()
    {
        if (_Property.CanWrite)
        {
            // Compares the current Value, not the source's value, with the snapshot. An unchanged
            // Value therefore writes nothing, even if the source was committed earlier.
            if (!Equals(Value, _OriginalValue))
            {
                _Property.SetValue(Source, _OriginalValue);
            }
        }
    }

    /// <summary>
    ///     Sets the value without changing the value of the source property.
    /// </summary>
    public void SetCurrentValue (object? value, bool force = false)
    {
        if (force)
        {
            // Bypasses SetProperty, so the notification fires even for an equal value and no
            // validation runs.
            _Value = value;
            OnPropertyChanged(nameof(Value));
        }
        else
        {
            // Passing true validates Value through ValidateValue as it is set.
            SetProperty(ref _Value, value, true, nameof(Value));
        }
    }

    /// <summary>
    ///     When overridden by a child, performs conversions to a suitable type for the commit. String for instance would
    ///     be literal but an int might need to be placed in quotes for an XML document etc.
    /// </summary>
    /// <returns>The value that will be commit to the property.</returns>
    protected virtual object? GetValueToCommit () => Value;

    /// <summary>
    ///     Gets a changed property instance with both the old and new values.
    /// </summary>
    /// <returns>A <see cref="ChangedProperty" />.</returns>
    public ChangedProperty GetChanged () => new(_Property.Name, _OriginalValue, GetValueToCommit());

    public static Type GetActiveType (Type type) => IsNullableGeneric(type) ? type.GetGenericArguments()[0] : type;


    /// <summary>
    /// Lookup order is new localization key, then old localization key, then Display name, then the
    /// raw property name.
    /// </summary>
    public string GetDisplayName (PropertyInfo property)
    {
        ArgumentNullException.ThrowIfNull(property, nameof(property));

        var localized = FindAttribute<INPUT.Localization.LocalizationAttribute>(property);
        if (localized is not null && localized.LocalizationKey.IsValid())
        {
            return StringLocalizer.GetString(localized.LocalizationKey);
        }

        Lib.Localization.LocalizationAttribute? old = FindAttribute<Lib.Localization.LocalizationAttribute>(property);
        if (old is not null && old.LocalizationKey.IsValid())
        {
            return StringLocalizer.GetString(old.LocalizationKey);
        }

        DisplayAttribute? display = FindAttribute<DisplayAttribute>(property);
        if (display is not null && display.Name is not null)
        {
            return display.Name;
        }

        return property.Name;
    }

    protected static bool IsNullableGeneric (Type type)
    {
        ArgumentNullException.ThrowIfNull(type);
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }

    /// <summary>
    /// Also finds attributes declared on a matching interface property.
    /// </summary>
    public bool HasAttribute<T> ()
    where T : Attribute
        => FindAttribute<T>(_Property) is not null;
}
