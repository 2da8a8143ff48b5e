/*
 * Groups the user discover and manage clients behind IUsersApi, rejecting null arguments; Discover
 * is exposed through the extended async interface, Manage through the plain one.
 */
namespace Norderio.Partner.Api.Client;

public class UsersApi : IUsersApi
{
    public UsersApi(Users.Api.DiscoverApi discoverApi,
                    Users.Api.ManageApi manage)
    {
        if (discoverApi == null)
            throw new ArgumentNullException("discoverApi");
        if (manage == null)
            throw new ArgumentNullException("manage");

        Discover = discoverApi;
        Manage = manage;
    }

    public Users.Api.IDiscoverApiExtendedAsync Discover { get; }
    public Users.Api.IManageApiAsync Manage { get; }
}
