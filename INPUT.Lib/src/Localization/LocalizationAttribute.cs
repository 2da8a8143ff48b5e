using System;
using INPUT.Lib.Properties;

namespace INPUT.Lib.Localization {

    ///<inheritdoc />
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizationAttribute : Attribute {

        ///<inheritdoc />
        public LocalizationAttribute(
            LocalizationKey localizationKey,
            params object[] args) {

            LocalizationKey = localizationKey;
            // A null params array arises when a single null is passed; replacing it with an empty
            // array lets readers of Arguments format without a null check.
            Arguments = args ?? [];
        }

        /// <summary>
        /// Key of the localized string.
        /// </summary>
        public LocalizationKey LocalizationKey { get; }

        /// <summary>
        /// Arguments injected into the localized string.
        /// </summary>
        public object[] Arguments { get; set; }
    }
}
