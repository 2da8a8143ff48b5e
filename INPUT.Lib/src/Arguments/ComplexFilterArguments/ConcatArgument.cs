/*
 * Builds an ffmpeg concat filter. SegmentContents describes the streams of one segment, and from
 * it come the counts of video and audio outputs. The segment count is the number of input labels
 * divided by the segment size. GetInputStreams groups the inputs into segments, each taking the
 * next video streams and then the next audio streams, and moves the segments named by InputOrder
 * to the front. GetValues then renders n, v and a from those counts.
 */
using INPUT.Lib.Models;

using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.ComplexFilterArguments
{
    public class ConcatArgument : BaseComplexFilterArgument
    {
        /// <summary>
        /// Each entry is one stream of a segment. An entry with both the Video and Audio flags
        /// counts toward both outputs.
        /// </summary>
        public IReadOnlyList<StreamTypes> SegmentContents { get; init; } = [];
        public IReadOnlyList<int> InputOrder { get; init; } = [];
        private static int StreamCount(IEnumerable<StreamTypes> collection, StreamTypes type)
            => collection.Count(x => x.HasFlag(type));
        private int OutputVideoStreams => StreamCount(SegmentContents, StreamTypes.Video);
        private int OutputAudioStreams => StreamCount(SegmentContents, StreamTypes.Audio);
        /// <summary>
        /// Uses integer division, and Max guards against empty contents. For example, 6 labels with
        /// contents [Video, Audio] give 3 segments.
        /// </summary>
        public int Segments => Inputs.Count / Math.Max(SegmentContents.Count, 1);


        protected override StreamTypes AcceptedInputs => StreamTypes.All;
        public override IEnumerable<StreamTypes> GetOutputStreamTypes()
        {
            return Enumerable.Repeat(StreamTypes.Video, OutputVideoStreams)
                .Concat(Enumerable.Repeat(StreamTypes.Audio, OutputAudioStreams));
        }
        public override IEnumerable<IFilterComplexInput> GetInputStreams(IEnumerable<IFilterComplexInput> inputs)
        {

            var inputsLi = base.GetInputStreams(inputs).ToList();

            var types = inputsLi.Select(x => x.StreamTypes).ToList();

            var videos = StreamCount(types, StreamTypes.Video);
            var audios = StreamCount(types, StreamTypes.Audio);

            // When both kinds are present in unequal numbers, the streams cannot be paired per
            // segment, so they are returned in their original order.
            if (videos != 0 && audios != 0 && videos != audios)
            {
                return inputsLi;
            }

            var segments = new List<IReadOnlyList<IFilterComplexInput>>();
            // Two separate enumerators walk the video and audio inputs, so each segment takes the
            // next unused streams of each kind.
            using (var iv = inputsLi.Where(rv => rv.StreamTypes.HasFlag(StreamTypes.Video)).GetEnumerator())
            using (var iaud = inputsLi.Where(rv => rv.StreamTypes.HasFlag(StreamTypes.Audio)).GetEnumerator())
            {
                var outputVideoStreams = OutputVideoStreams;
                var outputAudioStreams = OutputAudioStreams;
                // For example, inputs v0, a0, v1, a1 with contents [Video, Audio] give segs = 2
                // and the segments [v0, a0] and [v1, a1]. If streams run out, the loops stop early
                // and a segment may be short or empty.
                var segs = inputsLi.Count / Math.Max(SegmentContents.Count, 1);
                for (var i = 0; i < segs; i++)
                {
                    var seg = new List<IFilterComplexInput>();
                    segments.Add(seg);
                    for (var j = 0; j < outputVideoStreams && iv.MoveNext(); j++)
                        seg.Add(iv.Current);
                    for (var j = 0; j < outputAudioStreams && iaud.MoveNext(); j++)
                        seg.Add(iaud.Current);
                }
                

                List<IFilterComplexInput> newInputList = [];


                // Segments listed in InputOrder come first, in that order, matched by any stream's
                // file index; indexes with no segment add nothing, and a segment is placed once.
                var placed = InputOrder
                    .Select(x => segments.FirstOrDefault(s => s.Any(f => f.InputFileIndex == x)))
                    .Where(s => s is not null).Distinct().ToList();
                newInputList.AddRange(placed.SelectMany(x => x));



                // Remaining segments keep their original order, skipping any segment already
                // placed above.
                newInputList.AddRange(segments
                    .Where(x => x.Count > 0 && !placed.Contains(x))
                    .SelectMany(x => x));

                inputsLi = newInputList;
                return inputsLi;
            }
        }

        protected override string FilterName => "concat";

        protected override IEnumerable<string> GetValues()
        {
            // With 2 segments of one video and one audio stream this yields n=2, v=1 and a=1.
            yield return $"n={Segments}";
            yield return $"v={OutputVideoStreams}";
            yield return $"a={OutputAudioStreams}";

        }



    }
}
