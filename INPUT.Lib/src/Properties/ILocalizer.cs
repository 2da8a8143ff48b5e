/*
 * Looks up localized strings by key; the indexer delegates to GetString.
 */
namespace INPUT.Lib.Properties;

public interface ILocalizer
{
   string GetString(LocalizationKey key);

   public string this[LocalizationKey key] => this.GetString(key);
}
