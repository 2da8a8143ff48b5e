/*
 * Sends app telemetry to Application Insights through a TelemetryClient that is built lazily once
 * StartAsync has fetched an instrumentation key for the configured region. TrackPageView,
 * TrackEvent and SetUserId queue records on an unbounded channel. A single background loop,
 * started in the constructor, drains that channel, hands each record to a matching Process
 * overload and flushes the client after each batch. A nested initializer stamps session, version,
 * operating system and device fields on each item while telemetry is enabled. DisposeAsync
 * completes the channel and waits for the loop to end.
 */
using System.Collections.Generic;
using System.Runtime;
using System.Threading.Channels;
using INPUT.Authentication;
using INPUT.Interfaces;
using INPUT.Lib.Utilities;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.VisualBasic.Devices;
using CommonTelemetry = INPUT.Common.Telemetry;

namespace INPUT.Services.ApplicationInsights;

public class ApplicationInsightsTelemetry : IAsyncDisposable, INPUT.Lib.Telemetry.ITelemetry, CommonTelemetry.ITelemetry, IHostedService
{
    private sealed record PageView(string Name);

    private sealed record TelemetryEvent(string Name, string? Description, IDictionary<string, string>? Properties);

    private sealed record UserIdEvent(string? Id);

    /// <summary>
    /// One instance is shared by every client created by SetClientWithInstrumentationKey, because
    /// it sits behind a Lazy. Its session id is generated once, so all items sent during the
    /// process lifetime carry the same session.
    /// </summary>
    private class TelemetryInitializer(IOptionsMonitor<TermsAndConditionsService.Options> settings, ILogger<ApplicationInsightsTelemetry> logger) : ITelemetryInitializer
    {
        private readonly string _SessionId = Guid.NewGuid().ToString();
        private readonly string _Version = AssemblyEx.GetAssemblyVersion();
        private readonly string _OperatingSystem = CreateOperatingSystem(logger);
        private readonly IOptionsMonitor<TermsAndConditionsService.Options> _Settings = settings;
        private readonly ILogger<ApplicationInsightsTelemetry> _Logger = logger;

        public string? HardwareId { get; set; }

        public string? ReleaseType { get; set; }

        public void Initialize(ITelemetry telemetry)
        {
            // The current option value is read for every item, so changing the setting takes
            // effect without rebuilding the client. A null TelemetryEnabled counts as disabled.
            if (_Settings.CurrentValue.TelemetryEnabled != true)
            {
                return;
            }

            telemetry.Context.Session.Id = _SessionId;
            telemetry.Context.Component.Version = _Version;
            telemetry.Context.Device.OperatingSystem = _OperatingSystem;
            // Both values are read at stamping time, so a later SetProperty call affects only
            // items tracked afterwards. Until SetProperty is called they are null.
            telemetry.Context.Device.Model = HardwareId;
            telemetry.Context.Device.Type = ReleaseType;
            telemetry.Context.User.UserAgent = "Input";
        }

        /// <summary>
        /// Produces a value such as "&lt;name&gt; - Version &lt;version&gt; - Core64" on a 64-bit
        /// system. Any exception from ComputerInfo is logged at information level and yields an
        /// empty string, so creating the initializer does not fail on this query.
        /// </summary>
        private static string CreateOperatingSystem(ILogger logger)
        {
            try
            {
                var computerInfo = new ComputerInfo();
                return $"{computerInfo.OSFullName} - Version {computerInfo.OSVersion} - {(Environment.Is64BitOperatingSystem ? "Core64" : "Core32")}";
            }
            catch
            {
                logger.LogInformation("Unable to query operating system details. This probably means that environment is non-windows.");
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Stays null until SetClientWithInstrumentationKey runs, and is replaced on each later call,
    /// so every use checks it for null first.
    /// </summary>
    private Lazy<TelemetryClient> _Client;
    private readonly Lazy<TelemetryInitializer> _Initializer;
    private string? _LicenseCode;
    private string? _LicenseProductName;
    private readonly string _HardwareId;
    private readonly IOptionsMonitor<TermsAndConditionsService.Options> _Settings;
    private readonly IOptionsMonitor<LicensingOptions> _LicensingOptions;
    private readonly IInputWebService _WebService;
    private readonly Task _ProcessingTask;
    /// <summary>
    /// Because the channel is unbounded, TryWrite succeeds until the writer is completed. After
    /// that, writes return false and the records are dropped without notice.
    /// </summary>
    private readonly Channel<object?> _EventChannel = Channel.CreateUnbounded<object?>();
    private readonly IRegionProvider _RegionProvider;

    private TelemetryInitializer Initializer => _Initializer.Value;
    private ILogger<ApplicationInsightsTelemetry> Logger { get; }

    public ApplicationInsightsTelemetry(IOptionsMonitor<TermsAndConditionsService.Options> settings, IOptionsMonitor<LicensingOptions> licensingOptions, IDeviceInformation deviceInformation, IInputWebService webService, ILogger<ApplicationInsightsTelemetry> logger, IRegionProvider regionProvider)
    {
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _LicensingOptions = licensingOptions ?? throw new ArgumentNullException(nameof(licensingOptions));
        _WebService = webService ?? throw new ArgumentNullException(nameof(webService));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        _HardwareId = deviceInformation.GetHardwareId();
        // Being lazy, neither the initializer nor its operating system query runs until
        // SetProperty or the first client creation needs it.
        _Initializer = new Lazy<TelemetryInitializer>(() => new TelemetryInitializer(_Settings, logger));
        _RegionProvider = regionProvider ?? throw new ArgumentNullException(nameof(regionProvider));
        // The loop starts before StartAsync has created a client, so records it drains in that
        // window reach Process with a null client and are discarded.
        _ProcessingTask = ProcessEvents();
    }

    public void SetLicenseCode(string licenseCode) => _LicenseCode = licenseCode;
    public void SetLicenseProductName(string licenseProductName) => _LicenseProductName = licenseProductName;

    /// <summary>
    /// Property values other than DeviceModel and DeviceType are ignored.
    /// </summary>
    public void SetProperty(CommonTelemetry.TelemetryProperty property, string? value)
    {
        switch (property)
        {
            case CommonTelemetry.TelemetryProperty.DeviceModel:
                Initializer.HardwareId = value;
                break;
            case CommonTelemetry.TelemetryProperty.DeviceType:
                Initializer.ReleaseType = value;
                break;
        }
    }

    /// <summary>
    /// Flushing first sends anything buffered by the old client before it is replaced. The new
    /// client is built on first use, and DisableTelemetry is fixed from the setting's value at that
    /// moment.
    /// </summary>
    public void SetClientWithInstrumentationKey(string instrumentationKey)
    {
        Flush();
        _Client = new Lazy<TelemetryClient>(() =>
        {
            var config = TelemetryConfiguration.CreateDefault();
            config.DisableTelemetry = _Settings.CurrentValue.TelemetryEnabled != true;
            config.TelemetryInitializers.Add(Initializer);
            config.ConnectionString = "InstrumentationKey=" + instrumentationKey;
            return new TelemetryClient(config);
        });
    }

    /// <summary>
    /// Failures are logged rather than thrown, so callers such as TrackException are not
    /// interrupted by a failed flush.
    /// </summary>
    public void Flush()
    {
        try
        {
            if (_Client == null)
            {
                return;
            }

            _Client.Value.Flush();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Unable to flush telemetry.");
        }
    }

    /// <summary>
    /// Blank names are ignored. The result of TryWrite is not checked, so a call made after the
    /// channel is completed silently does nothing.
    /// </summary>
    public void TrackPageView(string pageName)
    {
        if (string.IsNullOrWhiteSpace(pageName))
        {
            return;
        }

        var pageView = new PageView(pageName);
        _EventChannel.Writer.TryWrite(pageView);
    }

    public void TrackEvent(string eventName, IDictionary<string, string>? properties = null, string? description = null)
    {
        if (string.IsNullOrWhiteSpace(eventName))
        {
            return;
        }

        var telemetryEvent = new TelemetryEvent(eventName, description, properties);
        _EventChannel.Writer.TryWrite(telemetryEvent);
    }

    public void SetUserId(string userId) => _EventChannel.Writer.TryWrite(new UserIdEvent(userId));

    /// <summary>
    /// Unlike the queued methods, this tracks on the caller's thread and flushes at once. An
    /// exception thrown by TrackException itself reaches the caller; only flush errors are
    /// swallowed.
    /// </summary>
    public void TrackException(Exception e)
    {
        if (_Client == null)
        {
            return;
        }

        _Client.Value.TrackException(e);
        Flush();
    }

    /// <summary>
    /// Stopping does nothing here; the queue is drained and flushed only through DisposeAsync.
    /// </summary>
    Task IHostedService.StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private async Task ProcessEvents()
    {
        try
        {
            // WaitToReadAsync returns false once the writer is completed and the queue is empty,
            // and that ends the loop.
            while (await _EventChannel.Reader.WaitToReadAsync().ConfigureAwait(false))
            {
                // Everything already queued is handled before a single flush, so a burst of ten
                // events costs one flush.
                while (_EventChannel.Reader.TryRead(out var evt))
                {
                    // Records of any other type, including null, are skipped.
                    switch (evt)
                    {
                        case PageView e:
                            await Process(e).ConfigureAwait(false);
                            break;
                        case TelemetryEvent e:
                            await Process(e).ConfigureAwait(false);
                            break;
                        case UserIdEvent e:
                            await Process(e).ConfigureAwait(false);
                            break;
                    }
                }

                try
                {
                    if (_Client != null)
                    {
                        await _Client.Value.FlushAsync(CancellationToken.None).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Telemetry failure on shutdown.");
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to process action.");
        }
        finally
        {
            _EventChannel.Writer.TryComplete();
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Completing the writer lets the loop handle the remaining records and do its last flush;
        // awaiting the loop ensures that work has finished. TryComplete may run again in the
        // loop's finally without error.
        _EventChannel.Writer.TryComplete();
        await _ProcessingTask.ConfigureAwait(false);
        GC.SuppressFinalize(this);
    }

    async Task IHostedService.StartAsync(CancellationToken cancellationToken)
    {
        var region = _Settings.CurrentValue.RegionId;
        // If the lookup throws or is cancelled, no client is created and queued records continue
        // to be discarded.
        var instrumentationKey = await _RegionProvider.GetInstrumentationKeyForRegionAsync(region ?? Guid.Empty.ToString(), cancellationToken).ConfigureAwait(false);
        SetClientWithInstrumentationKey(instrumentationKey);
    }

    /// <summary>
    /// Each Process overload finishes synchronously and logs its own errors, so one failed item
    /// does not stop the loop.
    /// </summary>
    private Task Process(PageView view)
    {
        try
        {
            if (_Client == null)
            {
                return Task.CompletedTask;
            }

            _Client.Value.TrackPageView(view.Name);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to track pageview {pagename}.", view.Name);
        }

        return Task.CompletedTask;
    }

    private Task Process(TelemetryEvent @event)
    {
        try
        {
            if (_Client == null)
            {
                return Task.CompletedTask;
            }

            _Client.Value.TrackEvent(@event.Name, properties: @event.Properties);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to track event {eventname}.", @event.Name);
        }

        return Task.CompletedTask;
    }

    private Task Process(UserIdEvent userIdEvent)
    {
        if (_Client != null)
        {
            // This is set on the current client's context only, so a client created later by
            // SetClientWithInstrumentationKey starts without the user id.
            _Client.Value.Context.User.AuthenticatedUserId = userIdEvent.Id;
        }

        return Task.CompletedTask;
    }
}
