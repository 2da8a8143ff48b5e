/*
 * Turns a SnapToMessage into display text describing a snap interval, using the same shape as the
 * go-to text but with separate localized templates. Byte position, time span, frame and frame type
 * each fill their own template with the message value. Date-time and any other type show the raw
 * value, and a value that is not a SnapToMessage, null included, shows the localized
 * not-applicable text.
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
    public class SnapToIntervalConverter : MarkupValueConverter
    {
        #region Properties (Static)

        /// <summary>
        /// Resolved once from the service locator on first use of the type and shared by every
        /// instance.
        /// </summary>
        private static ILocalizer StringLocalizer { get; } = Locator.GetRequiredService<ILocalizer>();

        #endregion Properties (Static)

        #region Methods

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string GetLocalizedString(LocalizationKey key) => StringLocalizer.GetString(key);

            if (value is not SnapToMessage message)
            {
                return GetLocalizedString(LocalizationKey.InterrogateTab_SnapTo_NA_Text);
            }

            SnapToMessageType? type = message?.MessageType;
            if (type is not null)
            {
                // Unlike the go-to text, TimeSpan and FrameType have templates here, while
                // DateTime falls back to the raw value.
                return type switch
                {
                    SnapToMessageType.BytePosition => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapToInterval_BytePosition_Text), message?.Value),
                    SnapToMessageType.TimeSpan => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapToInterval_TimeSpan_Text), message?.Value),
                    SnapToMessageType.Frame => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapToInterval_Frame_Text), message?.Value),
                    SnapToMessageType.FrameType => string.Format(CultureInfo.InvariantCulture, GetLocalizedString(LocalizationKey.InterrogateTab_SnapToInterval_FrameType_Text), message?.Value),
                    SnapToMessageType.DateTime => message?.Value,
                    _ => message?.Value,
                };
            }

            return null;
        }

        #endregion Methods
    }

    #endregion Contextual
}
