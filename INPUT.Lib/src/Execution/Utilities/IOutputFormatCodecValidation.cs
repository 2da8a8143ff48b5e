/*
 * Checks codec support for an arguments container; the result is a nullable bool, so callers must
 * handle a null outcome.
 */
using INPUT.Lib.Arguments;

namespace INPUT.Lib.Execution.Utilities;

public interface IOutputFormatCodecValidation
{
    bool? CheckSupport (ArgumentsContainer arguments);
}
