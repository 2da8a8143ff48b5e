/*
 * An empty record whose type alone serves as a message, carrying no data.
 */
namespace INPUT.Licensing;

public record LicenseUpdatedMessage();
