/*
 * Lists status codes as a plain int enum, so an integer result such as the value from WriteHeader
 * or ReadFrame's out error can be cast and compared. None is zero. Every other member is negative:
 * InvalidOperation and Again are small negatives, and the rest are large negative constants.
 */
namespace Norderio.Ffmpeg;

public enum ErrorCode
{
    /// <summary>
    /// Zero is the only non-negative member, so a check for result &lt; 0 separates None from every
    /// listed error.
    /// </summary>
    None = 0,
    InvalidOperation = -22,
    Again = -11,
    BitstreamFilterNotFound = -1179861752,
    InternalBug = -558323010,
    BufferTooSmall = -1397118274,
    EndOfFile = -541478725,
    Exit = -1414092869,
    ExternalError = -542398533,
    InvalidData = -1094995529,
    PatchWelcome = -1163346256,
    InternalBug2 = -541545794,
    Unknown = -1313558101,
    Experimental = -733130664,
    InputChanged = -1668179713,
    OutputChanged = -1668179714,
    DecoderNotFound = -1128613112,
    DemuxerNotFound = -1296385272,
    EncoderNotFound = -1129203192,
    FilterNotFound = -1279870712,
    MuxerNotFound = -1481985528,
    OptionNotFound = -1414549496,
    ProtocolNotFound = -1330794744,
    StreamNotFound = -1381258232,
    HttpBadRequest = -808465656,
    HttpUnauthorized = -825242872,
    HttpForbidden = -858797304,
    HttpNotFound = -875574520,
    HttpTooManyRequests = -959591672,
    HttpOther4xx = -1482175736,
    HttpServerError = -1482175992,
}
