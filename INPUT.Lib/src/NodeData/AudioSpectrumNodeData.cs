/*
 * Node data for rendering an audio visualization, a spectrum by default, at a given size and
 * optionally as one image. Equality adds Size, AsSingleImage and Visualization to the base
 * comparison and requires the same runtime type. GetHashCode combines the same values, so equal
 * instances hash alike.
 */
using Norderio.Ffmpeg.Models;
using System;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData.Audio;

namespace INPUT.Lib.NodeData;

public class AudioSpectrumNodeData : BaseNodeData, IHaveOutputType
{
    public AudioSpectrumNodeData(object source, NodeDataTypes outputTypes) : base(source, outputTypes)
    { }

    public AudioVisualizationBase Visualization { get; init; } = new AudioSpectrumVisualization();
    public Size Size { get; init; }
    public bool AsSingleImage { get; init; }
    protected bool Equals(AudioSpectrumNodeData other)
    {
        return base.Equals(other)
            && Size == other.Size
            && AsSingleImage == other.AsSingleImage
            && Visualization == other.Visualization;
    }

    /// <summary>
    /// Checks null, then reference, then exact type before the member-wise comparison.
    /// </summary>
    public override bool Equals(INodeData other)
    {
        if (other is null) {
            return false;
        }

        if (ReferenceEquals(this, other)) {
            return true;
        }

        if (other.GetType() != GetType()) {
            return false;
        }

        return Equals((AudioSpectrumNodeData)other);
    }
    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), Size, AsSingleImage, Visualization);
    }
}
