/*
 * Turns an evidence reference into a playable remote stream. An incomplete reference is first
 * filled in from the evidence service for the signed-in agency. The media API is then asked for a
 * streaming session, and the stream URI is rebuilt on the configured base address. The current
 * access token is attached as a request header. Any failure path returns null; API errors are
 * logged, and a failed stream lookup also sends an error dialog message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client;
using Norderio.Partner.Api.Client.Extensions;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Media.Api;
using INPUT.Authentication;
using INPUT.Messages;
using INPUT.Properties;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Models;
using INPUT.ViewModels.Ffplay;
using Norderio.Partner.Api.Client.Authentication;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Media.Model;
using Norderio.Partner.Api.Client.Shared;
using IMediaApi = Norderio.Partner.Api.Client.IMediaApi;

namespace INPUT.ViewModels.Cases;

public class StreamingLocator(
   IMediaApi mediaApi,
   IAuthenticationProvider authProvider,
   IPartnerClient partnerClient,
   ITokenManager tokenManager,
   ILocalizer stringLocalizer,
   IMessenger messenger,
   Func<PartnerApiClientOptions> partnerClientOptions,
   ILogger<StreamingLocator> logger) : IStreamingLocator
{
   private IMediaApi MediaApi { get; } = mediaApi;
   private IAuthenticationProvider AuthProvider { get; } = authProvider;
   private IPartnerClient PartnerClient { get; } = partnerClient;
   private ITokenManager TokenManager { get; } = tokenManager;
   private ILocalizer Loc { get; } = stringLocalizer;
   private IMessenger Messenger { get; } = messenger;
   private Func<PartnerApiClientOptions> PartnerClientOptions { get; } = partnerClientOptions;
   private ILogger<StreamingLocator> Logger { get; } = logger;

   public async Task<RemoteStream?> GetRemoteStream(EcomEvidenceReference evidence, CancellationToken token)
   {
      // Only incomplete references trigger a lookup. Whatever comes back, including the default
      // substituted for a null result, must pass IsValid again before streaming.
      if (!evidence.IsValid)
         evidence = await GetEvidenceInfo(evidence, token).ConfigureAwait(false) ?? default;

      if (!evidence.IsValid)
         return null;

      var stream = await GetStreamInfo(evidence, token).ConfigureAwait(false);
      if (stream != null && TokenManager.TryGetToken(out var response))
         return stream with { Headers = $"authorization: Bearer {response.AccessToken}" };

      Ffplay.Log.FailedToRetrieveAccessToken(Logger, evidence.PartnerId!.Value, evidence.EvidenceId, evidence.FileId!.Value);
      return null;
   }

   public async Task<EcomEvidenceReference?> GetEvidenceInfo(EcomEvidenceReference evidence, CancellationToken token)
   {
      // An empty id cannot be looked up, so no request is made.
      if (evidence.EvidenceId == Guid.Empty)
         return null;

      var result = await AuthProvider.GetAuthResult(token).ConfigureAwait(false);
      // Without an agency id from the authentication result there is no partner to query; that
      // agency id becomes the reference's PartnerId.
      if (result?.AgencyId is not { } agencyId)
         return null;

      try
      {
         var evi = await PartnerClient.Evidence.Discover.GetEvidenceAsync(agencyId, evidence.EvidenceId).ConfigureAwait(false);
         var value = new EcomEvidenceReference(evidence.EvidenceId)
         {
            PartnerId = agencyId,
            OriginalFileId = evi.GetOriginalFileId(),
            StreamingFileId = evi.GetStreamingFileId(),
            Name = evi.Data.Attributes.Title,
            Size = evi.Data.Attributes.Size,
         };
         // A reference that validates but yields no FileId is rejected too, so callers of a
         // non-null result can rely on FileId.
         return value.IsValid && value.FileId is not null ? value : null;
      }
      catch (ApiException apiEx)
      {
         Log.ErrorRetrievingEvidence(Logger, evidence.EvidenceId, apiEx);
         return null;
      }
   }

   private async Task<RemoteStream?> GetStreamInfo(EcomEvidenceReference evidence, CancellationToken token)
   {
      var (partnerId, evidenceId, fileId) = evidence;

      try
      {
         var media = await MediaApi.GetMediaStartInformationAsync(partnerId, evidenceId, fileId, token).ConfigureAwait(false);
         // A missing or blank session token means the media cannot be streamed.
         if (string.IsNullOrWhiteSpace(media.StreamingSessionToken))
            return null;

         var options = PartnerClientOptions();
         var uri = MediaApi.GetStreamingUri(partnerId, evidenceId, fileId, media.StreamingSessionToken,
            true, true);

         uri = new Uri(options.BaseAddress, uri.PathAndQuery);
         var stream = new RemoteStream(uri)
         {
            PartnerId = partnerId,
            FileId = fileId,
            Duration = media.Media.Duration ?? default
         };

         return stream;
      }
      catch (ApiException apiEx)
      {
         Ffplay.Log.ErrorRetrievingStreamingUri(Logger, partnerId, evidenceId, fileId, apiEx);

         var title = Loc[LocalizationKey.Dialog_ErrorTitle_Text];
         var message = Loc[LocalizationKey.VideoPlayer_FailedToOpenRemoteStream_Message];
         // Only ApiException is handled here; other exceptions propagate to the caller.
         Messenger.Send(new ShowDialogMessage(title, message));
      }

      return null;
   }
}
