/*
 * Overlays an image file onto video: the constructor turns an alignment into overlay x and y
 * expressions, and GetFilter, for each input/output group, prefixes a movie, bgra format and
 * alpha-mixing chain whose output label is added to that group's inputs so the overlay consumes
 * it.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// An argument that handles the watermark filter context
/// between splits and overlays using the movie filter
/// </summary>
internal class WatermarkFilterArgument : ComplexFilterArgument<OverlayFilter>, IComplexFilterArgument
{
    public WatermarkFilterArgument(SubtitleAlignment alignment)
        : base(BuildFilter(alignment))
    { }

    public FileInfo File { get; init; }

    public double ?Alpha { get; init; }

    public NamedLinkedLabel Label { get; init; }

    string IComplexFilterArgument.GetFilter()
    {
        // Groups are joined by ';', each being the chain string, its label, '; ' and the group's
        // own filter.
        return string.Join(";", GroupInputsWithOutputs().Select(group =>
        {
            IReadOnlyList<FilterSpecBase> movieChain =
            [
                new MovieFilter
                {
                    FileName = File
                },
                new FormatFilter("bgra"),
                new ColorChannelMixerFilter
                {
                    Alpha = Alpha
                }
            ];

            // Without a set Label, the label is named after the movie filter's Name with input
            // file index -1.
            NamedLinkedLabel label = Label ?? new NamedLinkedLabel(movieChain[0].Name, StreamTypes.Video, -1);
            group = group with
            {
                Inputs = [..group.Inputs, label]
            };

            return string.Join(",", movieChain.Select(x => x.Filter + "=" + x.Options)) + label.FilterLabel + "; " +
                   group.GetFilter(this);
        }));
    }

    private static OverlayFilter BuildFilter(SubtitleAlignment alignment)
    {
        const int Margin = 12;

        string hPosition;
        // Center wins over Right and Middle over Bottom; with neither, the margin places the image
        // at the left or top, e.g. Bottom|Right gives x main_w-overlay_w-12 and y
        // main_h-overlay_h-12.
        if (alignment.HasFlag(SubtitleAlignment.Center))
        {
            hPosition = "(main_w-overlay_w)/2";
        }
        else if (alignment.HasFlag(SubtitleAlignment.Right))
        {
            hPosition = $"main_w-overlay_w-{Margin}";
        }
        else
        {
            hPosition = $"{Margin}";
        }

        string vPosition;
        if (alignment.HasFlag(SubtitleAlignment.Middle))
        {
            vPosition = "(main_h-overlay_h)/2";
        }
        else if (alignment.HasFlag(SubtitleAlignment.Bottom))
        {
            vPosition = $"main_h-overlay_h-{Margin}";
        }
        else
        {
            vPosition = $"{Margin}";
        }
        return new OverlayFilter
        {
            X = hPosition,
            Y = vPosition
        };
    }
}
