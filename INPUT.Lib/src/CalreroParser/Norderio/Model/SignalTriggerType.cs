/*
 * Signal trigger kinds as a protobuf enum in three numbered blocks: 1 to 13, 20 to 38 and 50 to
 * 57. Binary protobuf stores only these numbers, so no member may be renumbered.
 */
using ProtoBuf;

namespace INPUT.Lib.CalreroParser.Norderio.Model;

[ProtoContract]
public enum SignalTriggerType
{
    /// <summary>
    /// Unknown is zero, so a field that was never set reads back as Unknown.
    /// </summary>
    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_UNKNOWN")]
    Unknown = 0,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_LIGHTBAR")]
    Lightbar = 1,

    /// <summary>
    /// A digit in a name is not its value: Lightbarcode1 is 2, Weaponrack1 is 12 and Switch1 is 54.
    /// </summary>
    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_LIGHTBARCODE1")]
    Lightbarcode1 = 2,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_LIGHTBARCODE2")]
    Lightbarcode2 = 3,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_LIGHTBARCODE3")]
    Lightbarcode3 = 4,

    /// <summary>
    /// Frontdoor (5) and Frontdoors (50) are separate members with different numbers, as are
    /// Reardoor (7) and Reardoors (51), so map raw data by number, not by a similar name.
    /// </summary>
    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_FRONTDOOR")]
    Frontdoor = 5,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_WEAPONRACK")]
    Weaponrack = 6,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_REARDOOR")]
    Reardoor = 7,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_FRONTDOORDRIVER")]
    Frontdoordriver = 8,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_FRONTDOORPASSENGER")]
    Frontdoorpassenger = 9,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_REARDOORDRIVER")]
    Reardoordriver = 10,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_REARDOORPASSENGER")]
    Reardoorpassenger = 11,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_WEAPONRACK1")]
    Weaponrack1 = 12,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_WEAPONRACK2")]
    Weaponrack2 = 13,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_ARMED")]
    Armed = 20,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_ARC")]
    Arc = 21,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_TRIGGER")]
    Trigger = 22,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_UNHOLSTER")]
    Unholster = 23,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_RAISE")]
    Raise = 24,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_WARN")]
    Warn = 25,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_TRIGGERENERGIZE")]
    Triggerenergize = 26,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_SWITCHENERGIZE")]
    Switchenergize = 27,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_LANYARD")]
    Lanyard = 29,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_DRAW")]
    Draw = 30,

    /// <summary>
    /// Holster here is 31; the Holster member of SignalSource belongs to a different enum and has
    /// the value 3.
    /// </summary>
    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_HOLSTER")]
    Holster = 31,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_SIDEARMMUTE")]
    Sidearmmute = 38,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_FRONTDOORS")]
    Frontdoors = 50,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_REARDOORS")]
    Reardoors = 51,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_TRUNK")]
    Trunk = 52,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_K9DOOR")]
    K9door = 53,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_SWITCH1")]
    Switch1 = 54,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_SWITCH2")]
    Switch2 = 55,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_SIREN")]
    Siren = 56,

    [ProtoEnum(Name = "SIGNAL_TRIGGER_TYPE_BRAKES")]
    Brakes = 57
}
