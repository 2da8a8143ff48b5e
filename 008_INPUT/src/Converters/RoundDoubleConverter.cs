using System.Windows.Data;

namespace INPUT.Converters
{
    #region Mathematics

    internal partial class RoundDoubleConverter : IValueConverter
    {
    }

    #endregion Mathematics
}
