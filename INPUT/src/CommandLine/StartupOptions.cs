using System.Text;

namespace INPUT.CommandLine;

/// <summary>
/// Represents startup command line arguments, including control flags and included applications.
/// </summary>
public record StartupOptions
{
    /// <summary>
    /// Indicates if the default automation should be enabled.
    /// </summary>
    /// 
    /// <remarks>
    /// Use this option with caution as a default automation must be enabled in
    /// <see cref="Tool" /> or <see cref="Imports" />.
    /// </remarks>
    public bool EnableAutomation { get; set; }

    /// <summary>
    /// Indicates that this launch starts its own instance instead of handing its imports to a running one.
    /// </summary>
    public bool NewInstance { get; set; }

    /// <summary>
    /// Indicates if the current process is a result of SquirrelAwareApp starting up after an update.
    /// </summary>
    public bool SquirrelUpdated { get; set; }

    /// <summary>
    /// Indicates the name of the tool that should be launched.
    /// </summary>
    public string? Tool { get; init; }

    /// <summary>
    /// Includes additional dataset, cases, or publisher sections for startup.
    /// </summary>
    public StartupImports Imports { get; init; } = new();

    /// <summary>
    /// Indicates whether usb dongle handler must be registered if the connected usb dongle device with appropriate product id and vendor id is available.
    /// </summary>
    public bool RegisterUsbDongleHandler { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append(nameof(StartupOptions));
        builder.Append(" { ");

        // A true return means members were written, so a space is added before the closing brace,
        // giving "StartupOptions { EnableAutomation = False, ... }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    /// <inheritdoc />
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        builder.Append(nameof(EnableAutomation));
        builder.Append(" = ");
        builder.Append(EnableAutomation);
        builder.Append(", ");

        builder.Append(nameof(NewInstance));
        builder.Append(" = ");
        builder.Append(NewInstance);
        builder.Append(", ");

        builder.Append(nameof(SquirrelUpdated));
        builder.Append(" = ");
        builder.Append(SquirrelUpdated);
        builder.Append(", ");

        builder.Append(nameof(Tool));
        builder.Append(" = ");
        builder.Append(Tool);
        builder.Append(", ");

        builder.Append(nameof(Imports));
        builder.Append(" = ");
        // Appends the nested record's own ToString output, so import details appear inline in the
        // same log line.
        builder.Append(Imports);
        builder.Append(", ");

        builder.Append(nameof(RegisterUsbDongleHandler));
        builder.Append(" = ");
        // No trailing separator after the last member, which keeps the output ending in " }"
        // rather than ", }".
        builder.Append(RegisterUsbDongleHandler);

        // Always true because every member is always printed, even when Tool is null and appends
        // nothing.
        return true;
    }
}
