/*
 * Contract deciding whether a requested node connection is valid.
 */
using INPUT.Messages;

namespace INPUT.Services;

internal interface IOutputNodeValidator
{
    bool ValidateConnection(NodeConnectionValidationRequest request);
}
