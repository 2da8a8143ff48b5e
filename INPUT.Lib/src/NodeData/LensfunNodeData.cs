/*
 * Holds lens distortion parameters for a video node and renders them as a minimal lens database
 * XML document. The maker, camera and lens names are fixed constants, so the generated entry can
 * always be referenced by those names. Equality covers K1, K2, CropFactor and Scale, and the ==
 * and != operators go through the same comparison.
 */
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.NodeData;

public class LensfunNodeData : BaseNodeData, IEquatable<LensfunNodeData>
{
    public LensfunNodeData(object source) : base(source, NodeDataTypes.Video) { }

    public double CropFactor { get; set; }
    public double Scale { get; set; }
    public double K1 { get; set; }
    public double K2{ get; set; }
    public Guid DbId { get; set; }
    public const string Maker = "Investigate";

    public const string CameraModel = "CustomCamera";

    public const string LensModel = "CustomLense";

    public string GetDbXml(double? aspectRatio = default)
    {
        // The Invariant culture keeps decimal points in the numbers whatever the current culture.
        // A null aspectRatio leaves the aspect-ratio element empty. Scale and DbId are not
        // written, and the camera crop factor and the focal value of 35 are fixed.
        return FormattableString.Invariant($@"<?xml version=""1.0"" encoding=""UTF-8""?>
<lensdatabase version=""1"">
  <camera>
    <maker>{Maker}</maker>
    <model>{CameraModel}</model>
    <model lang=""en"">{CameraModel}</model>
    <mount>MountDef</mount>
    <cropfactor>1</cropfactor>
  </camera>

  <lens>
    <maker>{Maker}</maker>
    <model>{LensModel}</model>
    <mount>MountDef</mount>
    <cropfactor>{CropFactor}</cropfactor>
    <aspect-ratio>{aspectRatio}</aspect-ratio>
    <calibration>
      <distortion model=""poly5"" focal=""35"" k1=""{K1}"" k2=""{K2}""/>
    </calibration>
  </lens>
</lensdatabase>");
    }

    public override bool Equals(object? other) => other is LensfunNodeData l && Equals(l);
    /// <summary>
    /// Routes to the object overload, so every Equals path uses the same four-field comparison.
    /// </summary>
    public override bool Equals(INodeData? other) => Equals((object?)other);

    public bool Equals(LensfunNodeData? other)
    {
        if (ReferenceEquals(this, other)) return true;
        if (other is null) return false;

        // DbId is not compared.
        return K1 == other.K1 && K2 == other.K2 && CropFactor == other.CropFactor && Scale == other.Scale;
    }

    public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), K1, K2, CropFactor, Scale);

    /// <summary>
    /// The default comparer handles nulls on either side before calling Equals(LensfunNodeData).
    /// </summary>
    public static bool operator ==(LensfunNodeData? left, LensfunNodeData? right) => EqualityComparer<LensfunNodeData>.Default.Equals(left, right);
    public static bool operator !=(LensfunNodeData? left, LensfunNodeData? right) => !(left == right);
}
