/*
 * Resolves localization keys through an injected resource-backed string localizer.
 */
using Microsoft.Extensions.Localization;
using System;

namespace INPUT.Lib.Properties;

public class StringLocalizer : ILocalizer
{
   public StringLocalizer(IStringLocalizer<LibResources> strings)
   {
      this.strings = strings;
   }

   #region ILocalizer Members

   string ILocalizer.GetString(LocalizationKey key)
   {
      // LocalizationKey.None has no resource and throws. Other keys use their enum name as the
      // resource name.
      if (key == LocalizationKey.None)
      {
         throw new InvalidOperationException();
      }

      return this.strings[key.ToString()];
   }

   #endregion

   private IStringLocalizer<LibResources> strings;
}
