using System.Collections.ObjectModel;

namespace INPUT.Collections;

public class RangeObservableCollection<T> : ObservableCollection<T>
{
    /// <summary>
    /// A null collection throws from the base constructor.
    /// </summary>
    public RangeObservableCollection(IEnumerable<T> collection) : base(collection)
    {
    }
}
