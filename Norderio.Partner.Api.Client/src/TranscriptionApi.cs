/*
 * Groups the transcription discover and manage clients behind ITranscriptionApi; a null argument
 * throws ArgumentNullException naming that parameter, discoverApi first, so both properties are
 * non-null afterwards.
 */
namespace Norderio.Partner.Api.Client;

public class TranscriptionApi : ITranscriptionApi
{
    public TranscriptionApi(Transcription.Api.DiscoverApi discoverApi,
                            Transcription.Api.ManageApi manage)
    {
        if (discoverApi == null)
            throw new ArgumentNullException("discoverApi");
        if (manage == null)
            throw new ArgumentNullException("manage");

        Discover = discoverApi;
        Manage = manage;
    }

    public Transcription.Api.IDiscoverApiAsync Discover { get; }
    public Transcription.Api.IManageApiAsync Manage { get; }
}
