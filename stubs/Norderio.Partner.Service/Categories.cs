// Stand-in for the partner evidence service's category catalog of an agency: list and create.
// Not the real server.
using System.Collections.Concurrent;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapCategories(WebApplication app, Store store)
    {
        app.MapGet("/agencies/{agencyId:guid}/categories/v2", (Guid agencyId) =>
        {
            lock (store.Sync)
                return Results.Json(new { data = store.CategoriesOf(agencyId).Select(CategoryResource).ToList() });
        });

        app.MapPost("/v1/categories/{agencyId:guid}", (Guid agencyId, NewCategory? body) =>
        {
            if (string.IsNullOrWhiteSpace(body?.Name))
                return Results.Json(new { error = "name is required" }, statusCode: 400);
            lock (store.Sync)
            {
                var categories = store.CategoriesOf(agencyId);
                if (categories.Any(c => string.Equals(c.Name, body.Name, StringComparison.OrdinalIgnoreCase)))
                    return Results.Json(new { error = "a category of that name exists" }, statusCode: 409);
                var category = new CategoryRecord(Guid.NewGuid(), body.Name);
                categories.Add(category);
                return Results.Json(new { data = CategoryResource(category) }, statusCode: 201);
            }
        });
    }

    static object CategoryResource(CategoryRecord c) => new { id = c.Id.ToString(), type = "category", attributes = new { name = c.Name } };
}

public sealed record NewCategory(string? Name);

public sealed record CategoryRecord(Guid Id, string Name);

public sealed partial class Store
{
    /// <summary>The categories, by agency id (lock <see cref="Sync"/> to use a list).</summary>
    public ConcurrentDictionary<Guid, List<CategoryRecord>> Categories { get; } = new();

    public List<CategoryRecord> CategoriesOf(Guid agencyId) => Categories.GetOrAdd(agencyId, _ => []);
}
