/*
 * Opens the default mail program with a prefilled message by building a mailto URI from recipient,
 * subject and body after normalising their line breaks.
 */
using INPUT.Interfaces;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace INPUT.Services;

public class EmailService : IEmailService
{
    const string MailToFormat = "mailto:{0}?subject={1}&body={2}";

    public void LaunchEmailClient(string emailTo, string subject, string body)
    {
        // Null, empty and whitespace-only values are all rejected with ArgumentNullException.
        if (string.IsNullOrWhiteSpace(emailTo))
        {
            throw new ArgumentNullException(nameof(emailTo));
        }

        if (string.IsNullOrWhiteSpace(subject))
        {
            throw new ArgumentNullException(nameof(subject));
        }

        if (string.IsNullOrWhiteSpace(body))
        {
            throw new ArgumentNullException(nameof(body));
        }

        // CRLF is replaced first so each pair becomes one %0A; the reverse order would leave a
        // stray \r before it.
        body = body.Replace("\r\n","%0A", StringComparison.Ordinal);
        body = body.Replace("\n", "%0A", StringComparison.Ordinal);

        subject = Regex.Replace(subject, @"\r\n?|\n", "");

        // Shell execute hands the mailto URI to whichever program handles it.
        Process.Start(new ProcessStartInfo(string.Format(
                CultureInfo.InvariantCulture,
               MailToFormat, emailTo, subject, body))
        { UseShellExecute = true });
    }
}
