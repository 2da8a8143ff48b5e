/*
 * Declares a record deriving from DeferrableMessage that adds no members of its own.
 */
using INPUT.Lib.Messages;

namespace INPUT.Services.PartnerApi;

public record EvidenceDownloadQueueCompletedMessage : DeferrableMessage;
