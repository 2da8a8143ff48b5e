/*
 * Record that pairs a name with its license text.
 */
namespace INPUT.Models;

public sealed record OpenSourceLicense(string Name, string License);
