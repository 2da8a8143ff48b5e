/*
 * Turns a SnapToMessage into display text for a go-to target. Byte positions and frames are
 * inserted into localized templates, and other message types show their raw value. Anything that
 * is not a SnapToMessage, null included, shows the localized not-applicable text.
 */
using System.Globalization;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.Properties;

namespace INPUT.Converters
{
    #region Contextual

    /// <summary>
    /// Converts a <see cref="SnapToMessage"/> object to a message.
    /// </summary>
    public class SnapToGoToConverter : MarkupValueConverter
    {
        #region Properties (Static)

        /// <summary>
        /// Resolved from the service locator once, when the type is first used, and shared by every
        /// instance.
        /// </summary>
        private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();

        #endregion Properties (Static)

        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string GetLocalizedString(LocalizationKey key) => Localizer.GetString(key);

            if (value is not SnapToMessage message)
            {
                return GetLocalizedString(LocalizationKey.InterrogateTab_SnapTo_NA_Text);
            }

            SnapToMessageType? type = message?.MessageType;
            if (type is not null)
            {
                // Formatting uses InvariantCulture while the template text itself comes from the
                // localizer, with the message value filling its placeholder.
                return type switch
                {
                    SnapToMessageType.BytePosition => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapTo_BytePosition_Text), message?.Value),
                    SnapToMessageType.Frame => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapTo_Frame_Text), message?.Value),
                    _ => message?.Value,
                };
            }

            return null;
        }

        #endregion Methods
    }

    #endregion Contextual
}
