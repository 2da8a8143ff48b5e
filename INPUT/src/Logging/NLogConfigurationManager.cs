/*
 * Swaps NLog's exception, logger-name and message output for versions whose text goes through
 * EncryptHelper.Encrypt before it reaches any target. SetupConfig registers the three renderers
 * under "eexception", "elogger" and "emessage". It then reloads any configuration that is already
 * loaded, so its layouts are parsed again with those names known. Each renderer derives from the
 * built-in renderer it replaces, so it keeps that renderer's options, such as ShortName, Raw and
 * WithException.
 */
using System.Linq;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;

namespace INPUT.Logging;

internal static class NLogConfigurationManager
{
    public static void SetupConfig()
    {
        LogManager.Setup().SetupExtensions(builder =>
        {
            builder.RegisterLayoutRenderer<EncryptedExceptionRenderer>("eexception");
            builder.RegisterLayoutRenderer<EncryptedLoggerNameRenderer>("elogger");
            builder.RegisterLayoutRenderer<EncryptedMessageRenderer>("emessage");
        });

        // With no configuration loaded yet there is nothing to re-parse, and the registrations
        // take effect when one is first loaded.
        if (LogManager.Configuration != null)
            LogManager.Configuration = LogManager.Configuration.Reload();
    }

    [LayoutRenderer("exception")]
    [ThreadAgnostic]
    public sealed class EncryptedExceptionRenderer : ExceptionLayoutRenderer
    {
        /// <summary>
        /// The base renderer's formatting options are bypassed. The whole ToString of the exception
        /// is encrypted behind a fixed plain-text prefix.
        /// </summary>
        protected override void AppendToString(System.Text.StringBuilder sb, Exception? ex) =>
            sb.Append("Encrypted Exception " +
                      Common.Utilities.EncryptHelper.Encrypt(ex!.ToString()));
    }

    [LayoutRenderer("logger")]
    [ThreadAgnostic]
    public sealed class EncryptedLoggerNameRenderer : LoggerNameLayoutRenderer
    {
        protected override void Append(System.Text.StringBuilder builder, LogEventInfo logEvent)
        {
            string? data;

            // ShortName keeps only the text after the last dot, so "App.Data.Repo" (last dot at
            // index 8) becomes "Repo". Names with no dot pass through unchanged.
            if (ShortName)
            {
                int? lastSpot = logEvent.LoggerName?.LastIndexOf('.');

                if (lastSpot is null || lastSpot < 0)
                    data = logEvent.LoggerName;
                else
                    data = logEvent.LoggerName!.Substring(lastSpot.Value + 1);
            }
            else
                data = logEvent.LoggerName;

            // A null logger name is encrypted as an empty string.
            builder.Append(Common.Utilities.EncryptHelper.Encrypt(data ?? string.Empty));
        }
    }

    [LayoutRenderer("message")]
    [ThreadAgnostic]
    public sealed class EncryptedMessageRenderer : MessageLayoutRenderer
    {
        protected override void Append(System.Text.StringBuilder builder, LogEventInfo logEvent)
        {
            // This is true when the event was logged as just an exception through a "{0}"
            // template. In that case the separator is skipped so the output does not start with
            // one.
            var isDefault = logEvent.Exception != null && WithException && logEvent.Parameters?.Length == 1 &&
                            logEvent.Parameters[0] == logEvent.Exception && logEvent.Message == "{0}";

            builder.Append(Common.Utilities.EncryptHelper.Encrypt(Raw
                ? logEvent.Message
                : logEvent.FormattedMessage));
            if (!WithException || logEvent.Exception == null)
                return;

            Exception? exc = logEvent.Exception;
            // Flattening nests away: an AggregateException holding a single IOException logs only
            // that IOException, while several inner exceptions keep the aggregate.
            var inner = logEvent.Exception as AggregateException;

            if (inner is not null)
            {
                inner = inner.Flatten();
                exc = inner.InnerExceptions.Count == 1 ? inner.InnerExceptions[0] : inner;
            }

            if (!isDefault)
                builder.Append(ExceptionSeparator);
            // The exception is encrypted apart from the message, so the line holds two separately
            // encrypted parts.
            builder.Append(Common.Utilities.EncryptHelper.Encrypt(exc.ToString()));
        }
    }
}
