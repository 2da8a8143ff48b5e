using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Settings;
using INPUT.Properties;

namespace INPUT.ViewModels.Settings
{
    public sealed partial class SizeSetting : Setting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeSetting"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <param name="source">The source object exposing the property.</param>
        /// <param name="stringLocalizer">The localizer.</param>
        public SizeSetting(PropertyInfo propertyInfo, object source, ILocalizer stringLocalizer) :
            base(propertyInfo, source, stringLocalizer)
        {
            // Value is assumed to hold an FfmpegSize; any other type throws here.
            var value = (FfmpegSize)Value;

            var allowUnsetAttribute = propertyInfo.GetCustomAttribute<AllowUnsetAttribute>();

            // Backing fields are assigned directly so that no change notifications or
            // unset-triggered validation run during construction.
            _Height = value.Height;
            _Width = value.Width;
            // A side counts as unset when its stored text equals FfmpegSize.UnsetValue; this keeps
            // the checkboxes in step with the loaded value.
            _HeightUnset = Height == FfmpegSize.UnsetValue;
            _WidthUnset = Width == FfmpegSize.UnsetValue;
            // The flag comes only from the attribute being present on the property, not from any
            // of its values.
            AllowUnset = allowUnsetAttribute != null;
        }

        /// <summary>
        /// Gets or sets the height of the output video.
        /// </summary>
        [CustomValidation(typeof(SizeSetting), nameof(ValidateHeight))]
        public string Height
        {
            get { return _Height; }
            set
            {
                // Dependent flags are raised only on a real change, so bound multiple buttons
                // refresh whenever the typed size moves onto or off a multiple.
                if (SetProperty(ref _Height, value))
                {
                    OnPropertyChanged(nameof(Is1X));
                    OnPropertyChanged(nameof(Is2X));
                    OnPropertyChanged(nameof(Is3X));
                    OnPropertyChanged(nameof(Is4X));
                    OnPropertyChanged(nameof(NoPresetSizes));
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the output video.
        /// </summary>
        [CustomValidation(typeof(SizeSetting), nameof(ValidateWidth))]
        public string Width
        {
            get { return _Width; }
            set
            {
                if (SetProperty(ref _Width, value))
                {
                    OnPropertyChanged(nameof(Is1X));
                    OnPropertyChanged(nameof(Is2X));
                    OnPropertyChanged(nameof(Is3X));
                    OnPropertyChanged(nameof(Is4X));
                    OnPropertyChanged(nameof(NoPresetSizes));
                }
            }
        }

        /// <summary>
        /// Gets or sets the original height of the media item to calculate
        /// the size multiples.
        /// </summary>
        /// <value>The original height of the media item.</value>
        public string OriginalHeight
        {
            get { return _OriginalHeight; }
            set
            {
                // A new source size changes which multiples match and whether presets can be
                // offered at all.
                if (SetProperty(ref _OriginalHeight, value))
                {
                    OnPropertyChanged(nameof(Is1X));
                    OnPropertyChanged(nameof(Is2X));
                    OnPropertyChanged(nameof(Is3X));
                    OnPropertyChanged(nameof(Is4X));
                    OnPropertyChanged(nameof(HasHeightAndWidth));
                }
            }
        }

        /// <summary>
        /// Gets or sets the original width of the media item to calculate
        /// the size multiples.
        /// </summary>
        /// <value>The original width of the media item.</value>
        public string OriginalWidth
        {
            get { return _OriginalWidth; }
            set
            {
                if (SetProperty(ref _OriginalWidth, value))
                {
                    OnPropertyChanged(nameof(Is1X));
                    OnPropertyChanged(nameof(Is2X));
                    OnPropertyChanged(nameof(Is3X));
                    OnPropertyChanged(nameof(Is4X));
                    OnPropertyChanged(nameof(HasHeightAndWidth));
                }
            }
        }

        /// <summary>
        /// True if the size is exactly 1 times the original size.
        /// Setting it to True makes it set one time the original size to
        /// the conversion.
        /// </summary>
        public bool Is1X
        {
            get { return IsExactMultiple(1); }
            // The assigned value is never read, so any assignment applies the multiple, e.g.
            // OriginalHeight "720" with factor 2 sets Height to "1440".
            set
            {
                // Invariant culture keeps the digits free of group separators, so the text stays
                // parseable as a plain integer.
                Height = GetHeightMultiple(1).ToString(CultureInfo.InvariantCulture);
                Width = GetWidthMultiple(1).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// True if the size is exactly 2 times the original size.
        /// Setting it to True makes it set 2 times the original size to
        /// the conversion.
        /// </summary>
        public bool Is2X
        {
            get { return IsExactMultiple(2); }
            set
            {
                Height = GetHeightMultiple(2).ToString(CultureInfo.InvariantCulture);
                Width = GetWidthMultiple(2).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// True if the size is exactly 3 times the original size.
        /// Setting it to True makes it set 3 times the original size to
        /// the conversion.
        /// </summary>
        public bool Is3X
        {
            get { return IsExactMultiple(3); }
            set
            {
                Height = GetHeightMultiple(3).ToString(CultureInfo.InvariantCulture);
                Width = GetWidthMultiple(3).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// True if the size is exactly 4 times the original size.
        /// Setting it to True makes it set 4 times the original size to
        /// the conversion.
        /// </summary>
        public bool Is4X
        {
            get { return IsExactMultiple(4); }
            set
            {
                Height = GetHeightMultiple(4).ToString(CultureInfo.InvariantCulture);
                Width = GetWidthMultiple(4).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// True when both sides parse to exactly the original size times the factor.
        /// </summary>
        private bool IsExactMultiple(int factor)
        {
            return HasHeightAndWidth
                && int.TryParse(Height, out int height) && height == GetHeightMultiple(factor)
                && int.TryParse(Width, out int width) && width == GetWidthMultiple(factor);
        }

        private int GetHeightMultiple(int factor)
        {
            // A failed parse leaves 0, so an empty or non-numeric source size yields 0 for every
            // factor.
            _ = int.TryParse(OriginalHeight, out int originalHeight);
            return originalHeight * factor;
        }

        private int GetWidthMultiple(int factor)
        {
            _ = int.TryParse(OriginalWidth, out int originalWidth);
            return originalWidth * factor;
        }

        /// <summary>
        /// True if we have the width and height to calculate sizes.
        /// Used to display or not preset sizes to the user.
        /// </summary>
        public bool HasHeightAndWidth
        {
            // Both sides must parse to a positive number; "0", empty or non-numeric text hides the
            // presets.
            get { return GetWidthMultiple(1) > 0 && GetHeightMultiple(1) > 0; }
        }

        public bool AllowUnset { get; }

        public bool NoPresetSizes { get; set; }

        /// <summary>
        /// When a side is unset, its typed text is discarded and FfmpegSize.UnsetValue is committed
        /// in its place.
        /// </summary>
        protected override object GetValueToCommit() => new FfmpegSize(WidthUnset ? FfmpegSize.UnsetValue : Width, HeightUnset ? FfmpegSize.UnsetValue : Height);

        /// <summary>
        /// A value is required only while the side is not unset, so an empty box is accepted once
        /// unset is checked.
        /// </summary>
        public static ValidationResult? ValidateWidth(string width, ValidationContext context)
        {
            // The validated object must be a SizeSetting; the cast throws otherwise.
            SizeSetting settings = (SizeSetting)context.ObjectInstance;
            if (!settings.WidthUnset)
            {
                return new RequiredAttribute().GetValidationResult(width, context);
            }
            return ValidationResult.Success;
        }
        public static ValidationResult? ValidateHeight(string height, ValidationContext context)
        {
            SizeSetting settings = (SizeSetting)context.ObjectInstance;
            if (!settings.HeightUnset)
            {
                return new RequiredAttribute().GetValidationResult(height, context);
            }
            return ValidationResult.Success;
        }

        [ObservableProperty]
        private bool _HeightUnset;

        [ObservableProperty]
        private bool _WidthUnset;

        /// <summary>
        /// The required rule depends on this flag, so the properties are revalidated whenever it
        /// flips.
        /// </summary>
        partial void OnHeightUnsetChanged(bool value)
        {
            ValidateAllProperties();
        }
        partial void OnWidthUnsetChanged(bool value)
        {
            ValidateAllProperties();
        }

        private string? _Height;
        private string? _Width;
        private string _OriginalHeight = string.Empty;
        private string _OriginalWidth = string.Empty;
    }
}
