// Stand-in for the partner evidence service's user lookups: the users of an agency (list with filters,
// get one) and the lookup of users of other agencies. Not the real server.
using System.Collections.Concurrent;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapUsers(WebApplication app, Store store)
    {
        app.MapGet("/v1/agencies/{agencyId:guid}/users", (Guid agencyId, string? email, string? badgeNumber, string? externalId, string? username, int? limit, int? offset) =>
        {
            var users = store.Users.Values
                .Where(u => u.AgencyId == agencyId
                    && (email is null || string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase))
                    && (badgeNumber is null || u.BadgeNumber == badgeNumber)
                    && (externalId is null || u.ExternalId == externalId)
                    && (username is null || string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(u => u.LastName).ThenBy(u => u.FirstName)
                .Skip(offset ?? 0).Take(limit ?? 100);
            return Results.Json(new { data = users.Select(UserResource).ToList() });
        });

        app.MapGet("/v1/agencies/{agencyId:guid}/users/{userId:guid}", (HttpRequest request, Guid agencyId, Guid userId) =>
            store.Users.TryGetValue(userId, out var user) && user.AgencyId == agencyId
                ? Results.Json(new { data = UserResource(user), links = new { self = request.Path.Value } })
                : Results.Json(new { errors = new[] { new { status = "404", title = "User not found" } } }, statusCode: 404));

        // Users of other agencies, each asked for by user id and agency id (sent as "domain").
        app.MapPost("/v1/agencies/{agencyId:guid}/users/external", (Guid agencyId, ExternalUsersRequest body) =>
        {
            var found = (body.Data ?? [])
                .Select(q => Guid.TryParse(q.Id, out var id) && store.Users.TryGetValue(id, out var u) && u.AgencyId.ToString() == q.Attributes?.Domain ? u : null)
                .OfType<UserRecord>()
                .Select(u => new { type = "user", id = u.Id, attributes = new { domain = u.AgencyId.ToString(), u.FirstName, u.LastName, u.BadgeNumber } });
            return Results.Json(new { data = found.ToList() });
        });
    }

    static object UserResource(UserRecord u) =>
        new { type = "user", id = u.Id, attributes = new { u.FirstName, u.LastName, u.BadgeNumber } };
}

public sealed record UserRecord(Guid Id, Guid AgencyId, string FirstName, string LastName, string BadgeNumber, string Email, string Username, string? ExternalId = null);

public sealed record ExternalUsersRequest(List<ExternalUserQuery>? Data);

public sealed record ExternalUserQuery(string? Id, ExternalUserQueryAttributes? Attributes);

public sealed record ExternalUserQueryAttributes(string? Domain);

public sealed partial class Store
{
    /// <summary>The users of all agencies, by user id.</summary>
    public ConcurrentDictionary<Guid, UserRecord> Users { get; } = new();
}
