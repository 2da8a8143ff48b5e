using System.Collections.Generic;
using INPUT.Models;

namespace INPUT.Interfaces;

public interface INodeMetadataCategoriesProvider
{
    /// <summary>
    /// Returns the built in categories, plus any other workflow settings defined categories.
    /// </summary>
    IReadOnlyList<MetadataCategory> GetCurrentCategories();

    /// <summary>
    /// The caller picks T; it has to match the type stored for that key.
    /// </summary>
    IReadOnlyList<T> GetValuesForCategory<T>(string metadataKey);

    IEnumerable<MetadataCategory> GetBuiltInCategories();
}
