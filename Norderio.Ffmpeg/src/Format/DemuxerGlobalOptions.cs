using System;
using System.Collections.Generic;

namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Describes the global options for a demuxer.
/// </summary>
/// <param name="PrivateOptions">
/// Collection of private options supported by the demuxer.
/// </param>
/// <param name="EnableReducedBuffering">
/// Enable reduced buffering for demuxing.
/// </param>
/// <param name="ProbeSize">
/// Probing size in bytes, default is 5MB.
/// </param>
/// <param name="PacketSize">
/// Set packet size.
/// </param>
/// <param name="FlagIgnoreIndex">
/// Usage: Ignore index. Possible values/constants:
/// 
/// - ignidx.
/// </param>
/// <param name="FlagEnableFastSeek">
/// Enable fast, but inaccurate seeks for some formats.
/// 
/// Usage: Enable fast, but inaccurate seeks for some formats. Possible
/// values/constants:
/// 
/// - fastseek.
/// </param>
/// <param name="FlagGeneratePts">
/// Generate missing PTS if possible.
/// 
/// Usage: Generate missing PTS if possible. Possible values/constants:
/// 
/// - genpts.
/// </param>
/// <param name="FlagEnableNoFillIn">
/// Do not infer any values from other values, just return what is stored in
/// the container.
/// 
/// Usage: Do not fill in missing values that can be exactly calculated.
/// Possible values/constants:
/// 
/// - nofillin.
/// </param>
/// <param name="FlagIgnoreDts">
/// Ignore DTS if PTS is set. Related to timestamps.
///
/// Usage: Ignore DTS if PTS is set. Related to timestamps. Possible
/// values/constants:
/// 
/// - igndts
/// </param>
/// <param name="FlagDiscardCorrupt">
/// Discard corrupted packets.
/// 
/// Usage: Discard packets marked as corrupted by demuxer. Possible
/// values/constants:
/// 
/// - discardcorrupt
/// </param>
/// <param name="FlagSortDts">
/// Try to interleave output packets by DTS, may cause heavy buffering.
/// 
/// Usage: Try to interleave output packets by DTS. Possible values/constants:
/// 
/// - sortdts
/// </param>
/// <param name="FlagKeepSideData">
/// Do not discard packet sidedata.
/// 
/// Usage: Do not discard sidedata metadata. Possible values/constants:
/// 
/// - keepside
/// </param>
/// <param name="FlagEnableLatmPayload">
/// Unpack LOAS/LATM RAW audio into whole frames.
/// 
/// Usage: Unpack LOAS/LATM RAW audio into whole frames. Possible
/// values/constants:
/// 
/// - latm
/// </param>
/// <param name="FlagNoBuffer">
/// Do not buffer output. Somewhat repetitive as option to demuxer.
/// 
/// Usage: Do not buffer output from demuxer, use flush. Possible
/// values/constants:
/// 
/// - nobuffer
/// </param>
/// <param name="FlagStopAtShortest">
/// Stop muxing/demuxing when the shortest stream has eof.
/// 
/// Usage: Stops muxing/demuxing when shortest stream ended. Possible
/// values/constants:
/// 
/// - shortest
/// </param>
/// <param name="SeekToAny">
/// In combination with the <see cref="DemuxerBaseOptionsExtractor.Seek2Any"/>
/// option allows seeking to non-keyframes and then will decode the content
/// from the first keyframe.
/// 
/// Usage: Seeks to keyframe when false, visual corrupt frames. True implies
/// <see cref="DemuxerBaseOptionsExtractor.Seek2Any"/> option.
/// </param>
/// <param name="MaxAnalyzeDuration">
/// Duration to spend analyzing before codec evaluation.
/// </param>
/// <param name="CryptoKey">
/// Key for encrypted streams.
/// </param>
/// <param name="ProtocolWhitelist">
/// Comma separated list of permitted protocols.
/// </param>
public readonly record struct DemuxerGlobalOptions
(
    IReadOnlyDictionary<string, string>? PrivateOptions = null,
    bool EnableReducedBuffering = false,
    int ProbeSize = 0,
    int PacketSize = 0,
    bool FlagIgnoreIndex = false,
    bool FlagEnableFastSeek = false,
    bool FlagGeneratePts = false,
    bool FlagEnableNoFillIn = false,
    bool FlagIgnoreDts = false,
    bool FlagDiscardCorrupt = false,
    bool FlagSortDts = false,
    bool FlagKeepSideData = false,
    bool FlagEnableLatmPayload = false,
    bool FlagNoBuffer = false,
    bool FlagStopAtShortest = false,
    bool SeekToAny = false,
    TimeSpan MaxAnalyzeDuration = default,
    string? CryptoKey = null,
    string? ProtocolWhitelist = null
);
