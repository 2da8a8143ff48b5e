/*
 * Decodes H.264 HRD parameters from a BitReader placed at their first bit, advancing the caller's
 * reader through ref so that later fields can be read after it.
 */
namespace INPUT.Lib.CalreroParser.Utilities.H264;

public class Hrd
{
    public int BitRateValue { get; private set; }
    public int CpbSizeValue { get; private set; }
    public bool CbrFlag { get; private set; }
    public uint BitRateScale { get; private set; }
    public uint CpbSizeScale { get; private set; }
    public uint InitialCpbRemovalDelayLength { get; private set; }
    public uint CpbRemovalDelayLength { get; private set; }
    public uint DpbOutputDelayLength { get; private set; }
    public uint TimeOffsetLength { get; private set; }
    public int CpbCount { get; private set; }

    internal static Hrd DecodeHrd(ref BitReader reader)
    {
        Hrd hrd = new();

        // This is ue(v) plus one, so a coded 31 gives 32, which is accepted, and anything larger
        // throws.
        int cpbCount = reader.UnsignedEncode() + 1;
        if (cpbCount > 32)
            throw new InvalidOperationException($"CpbCount {cpbCount} is invalid");

        hrd.BitRateScale = reader.Next(4);
        hrd.CpbSizeScale = reader.Next(4);

        //SchedSelIdx
        for (var i = 0; i < cpbCount; i++)
        {
            hrd.BitRateValue = reader.UnsignedEncode() + 1;
            hrd.CpbSizeValue = reader.UnsignedEncode() + 1;
            hrd.CbrFlag = Convert.ToBoolean(reader.Next());
        }

        hrd.InitialCpbRemovalDelayLength = reader.Next(5) + 1;
        hrd.CpbRemovalDelayLength = reader.Next(5) + 1;
        hrd.DpbOutputDelayLength = reader.Next(5) + 1;
        hrd.TimeOffsetLength = reader.Next(5);

        hrd.CpbCount = cpbCount;

        return hrd;
    }
}
