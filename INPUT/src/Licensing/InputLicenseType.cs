namespace INPUT.Licensing;

/// <summary>
/// The licence MODE attribute values (compared by name).
/// </summary>
public enum InputLicenseType
{
    SupportSubscriptionBased,
}
