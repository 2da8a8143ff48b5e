/*
 * Exposes a string property as an editable setting, configured in the constructor from three
 * optional attributes: an unset value, a dialog button and an empty value. The Value override
 * reports null while the stored value equals the empty value. GetValueToCommit substitutes the
 * unset value when IsUnset is true. The dialog command builds the attribute's dialog through the
 * service provider and writes its result back only when the dialog returns true.
 */
using System.Reflection;
using System.Windows.Input;

using CommunityToolkit.Mvvm.Input;

using INPUT.ComponentModel;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.ComponentModel;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Dialogs;

using Microsoft.Extensions.DependencyInjection;

namespace INPUT.ViewModels.Settings;

/// <summary>
/// Represents a setting for a <see cref="System.String"/> value.
/// </summary>
public class TextSetting : Setting
{
	#region constructor

	public TextSetting(PropertyInfo propertyInfo, object source, ILocalizer stringLocalizer)
		: base(propertyInfo, source, stringLocalizer)
	{
		if (propertyInfo.GetCustomAttribute<AllowUnsetAttribute>() is { } allowUnsetAttribute)
		{
			AllowUnset = true;
			UnsetDescription = allowUnsetAttribute.Description;
			UnsetValue = allowUnsetAttribute.Value;
			// _IsEmpty is still false here, so Value yields the base value for this comparison.
			_IsUnset = Equals(Value, UnsetValue);
		}

		if (propertyInfo.GetCustomAttribute<DialogButtonAttribute>() is { } dialogButtonAttribute)
		{
			// The button is shown unless the source is a StreamInputNode and the attribute asks to
			// hide it there.
			HasCustomActionButton = Source is not StreamInputNode || !dialogButtonAttribute.HideForStreamInputNode;
			CustomActionButtonDescription = dialogButtonAttribute.Description;
			DialogViewModelType = dialogButtonAttribute.DialogViewModelType;
			DialogCommand = new RelayCommand(OnDialogCommand);
		}

		if (propertyInfo.GetCustomAttribute<EmptyAttribute>() is { } emptyAttribute)
		{
			EmptyValue = emptyAttribute.Value;
			EmptyDescription = emptyAttribute.Description;
			_IsEmpty = Equals(Value, EmptyValue);
		}
	}

	#endregion

	#region function

	private async void OnDialogCommand()
	{
		Locator.GetRequiredServices(out IServiceProvider serviceProvider, out IDialogService dialogService);

		// Runs only when DialogButtonAttribute created DialogCommand, so DialogViewModelType is
		// set; the cast requires that type to be a ResultDialog<string?>.
		var dialog = (ResultDialog<string?>)ActivatorUtilities.CreateInstance(serviceProvider, DialogViewModelType!);

		dialog.Result = (string?)Value;

		if (await dialogService.ShowDialog(dialog).ConfigureAwait(false))
		{
			Value = dialog.Result;
		}
	}

	#endregion

	#region Setting

	public override object? Value
	{
		get
		{
			// When the stored value equals EmptyValue, readers see null instead.
			return IsEmpty ? null : base.Value;
		}
		set
		{
			base.Value = value;

			// IsEmpty is recomputed on every set from the raw value passed in.
			IsEmpty = Equals(value, EmptyValue);
		}
	}

	#endregion

	#region EmptyAttribute 속성

	private bool _IsEmpty;

	public bool IsEmpty
	{
		get => _IsEmpty;
		set => SetProperty(ref _IsEmpty, value, bvb.pvx(36498));
	}

	protected object EmptyValue { get; }

	public string? EmptyDescription { get; }

	#endregion

	public bool ReadOnly { get; set; }

	#region AllowUnsetAttribute 속성

	public bool AllowUnset { get; }

	#endregion

	#region DialogButtonAttribute 속성

	public bool HasCustomActionButton { get; set; }

	public string? CustomActionButtonDescription { get; set; }

	public Type? DialogViewModelType { get; set; }

	public ICommand? DialogCommand { get; set; }

	#endregion

	#region UnsetAttribute 속성

	public string? UnsetDescription { get; }

	public object? UnsetValue { get; }

	private bool _IsUnset;

	public bool IsUnset
	{
		get => _IsUnset;
		set
		{
			// SetProperty returns true only on an actual change, so Value is revalidated just
			// then.
			if (SetProperty(ref _IsUnset, value, bvb.pvx(36490)))
			{
				ValidateProperty(Value, bvb.pvx(36482));
			}
		}
	}

	protected override object? GetValueToCommit()
	{
		return IsUnset ? UnsetValue : Value;
	}

	#endregion
}
