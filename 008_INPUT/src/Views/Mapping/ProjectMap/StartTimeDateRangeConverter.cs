using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

public partial class StartTimeDateRangeConverter : IValueConverter
{
}
