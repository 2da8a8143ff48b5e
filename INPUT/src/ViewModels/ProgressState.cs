/*
 * Progress states, each tagged with a localization key for its display text, with fixed values
 * from 0 to 4.
 */
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels
{
    // ReSharper disable InconsistentNaming
    public enum ProgressState
    {
        [Localization(LocalizationKey.ProgressState_Unknown_Text)] Unknown = 0,
        [Localization(LocalizationKey.ProgressState_Processing_Text)] Processing = 1,
        /// <summary>
        /// Success uses the Completed text key rather than a key named after Success.
        /// </summary>
        [Localization(LocalizationKey.ProgressState_Completed_Text)] Success = 2,
        /// <summary>
        /// Failure likewise uses the Failed text key.
        /// </summary>
        [Localization(LocalizationKey.ProgressState_Failed_Text)] Failure = 3,
        [Localization(LocalizationKey.ProgressState_Cancelled_Text)] Cancelled = 4
    }
// ReSharper restore InconsistentNaming
}
