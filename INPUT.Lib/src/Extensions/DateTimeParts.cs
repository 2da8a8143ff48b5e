/*
 * Cumulative bit masks: each part adds its own bit to those of all coarser parts, e.g. Day
 * 0b111_0000 covers Year and Month.
 */
namespace INPUT.Lib.Extensions;

public enum DateTimeParts
{
    None = 0x00,
    Year = 0b100_0000,
    Month = 0b110_0000,
    Day = 0b111_0000,
    Hour = 0b111_1000,
    Minute = 0b111_1100,
    Second = 0b111_1110,
    Millisecond = 0b111_1111,
}
