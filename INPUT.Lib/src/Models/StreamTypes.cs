/*
 * Stream kinds as bit values: All is 15, the union of Video, Audio, Subtitle and Attachment, while
 * Main, Auxiliary and Transcription lie outside it.
 */
using System.ComponentModel;

namespace INPUT.Lib.Models;

public enum StreamTypes
{
    [Description ("u")]
    Unknown = 0,

    [Description ("v")]
    Video = 1,

    [Description ("a")]
    Audio = 2,

    [Description ("s")]
    Subtitle = 4,

    [Description ("t")]
    Attachment = 8,

    [Description ("x")]
    All = 15,

    Main = 16,

    Auxiliary = 32,

    Transcription = 64
}
