/*
 * Contract that opens an email client with a recipient, a subject and a body.
 */
namespace INPUT.Interfaces;

public interface IEmailService
{
    void LaunchEmailClient(string emailTo, string subject, string body);
}
