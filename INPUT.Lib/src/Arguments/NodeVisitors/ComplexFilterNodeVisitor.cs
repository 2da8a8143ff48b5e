/*
 * Turns a graph of media-processing nodes into the argument list of one ffmpeg filter graph,
 * wiring each filter's inputs to stream labels produced earlier. Visit first asks the input-label
 * handlers for the streams of every input node, giving each stream container the next input file
 * index. It then drains a queue of nodes, re-queuing any node whose predecessors are not done yet.
 * Each ready node gets its filter arguments from the filter handlers, and OutputLabelTracker
 * decides which labels each argument may consume. Split filters are added where one label must
 * feed several consumers. Label counters, the argument list and the dangling output labels live on
 * the instance, while the current starting frame number is passed to the static handlers through a
 * thread-local value.
 */
#nullable enable
using System.Threading;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.Audio;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using FfmpegSize=Norderio.Ffmpeg.Models.Size;
using FfmpegSizeMixins=INPUT.Lib.Arguments.ComplexFilterArguments.FfmpegSizeMixins;
using MathMixins=INPUT.Lib.Extensions.MathMixins;

namespace INPUT.Lib.Arguments.NodeVisitors;

/// <summary>
/// Visit fills this instance's argument list, output label list and label counters, so the results
/// read through GetArguments and GetCurrentOutputLabels come from the calls made on this instance.
/// </summary>
public class ComplexFilterNodeVisitor(ILoggerFactory loggerFactory)
   : INodeVisitor<FilterComplexArgument> {
   /// <summary>
   /// Visit sets this before each dequeued node, and the static canvas and on-screen text handlers
   /// read it as their text filters' StartFrameNumber. Because the field is static and
   /// thread-local, each thread sees only the value its own Visit call wrote.
   /// </summary>
   private static readonly ThreadLocal<int> _StartingFrameNumber = new();
   /// <summary>
   /// Keyed by label prefix plus stream type description; the value is the last number used, so
   /// names for the same base get suffixes 1, 2, 3 and so on.
   /// </summary>
   private readonly Dictionary<string, int> _LabelsByCount = new();
   /// <summary>
   /// Arguments in emission order, including split arguments, which are added at the point where
   /// the split is created.
   /// </summary>
   private readonly List<IComplexFilterArgument> _Arguments = [];
   /// <summary>
   /// Filled at the end of Visit with every tracked label that no node consumed.
   /// </summary>
   private readonly List<IFfmpegFilterComplexLinkLabel> _OutputLabels = [];
   private ILoggerFactory loggerFactory = loggerFactory;
   /// <summary>
   /// Built lazily by FilterHandlers; null until first use.
   /// </summary>
   private TypedJumpTable<INodeData, Variables, IEnumerable<IComplexFilterArgument>>? filterHandlers;
   private TypedJumpTable<INodeData, IEnumerable<FileLabelContainer>>? inputLabelHandlers;

   /// <summary>
   /// Double-checked lazy creation: the field is returned without locking once set. Otherwise the
   /// lambda takes the lock, checks again so two threads don't both build the table, and registers
   /// the handler overload that C# overload resolution picks for each node type.
   /// </summary>
   private TypedJumpTable<INodeData, Variables, IEnumerable<IComplexFilterArgument>> FilterHandlers =>
      filterHandlers ??
      ((Func<TypedJumpTable<INodeData, Variables, IEnumerable<IComplexFilterArgument>>>)(() => {
          using(Lock.EnterScope()) {
             if(filterHandlers != null) {
                return filterHandlers;
             }

             filterHandlers = new TypedJumpTable<INodeData, Variables, IEnumerable<IComplexFilterArgument>>();
             // SubclipInputNodeData has its own entry below, and its handler calls this base
             // overload explicitly before adding its own filters.
             filterHandlers.Set<BaseFileInputNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<AddSubtitleNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<AudioSpectrumNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<BlurNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<CanvasEditorNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<ConcatenateNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<CropNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<DecimateNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<DeinterlaceNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<ExtractFramesNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<FfmpegOutputNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<ImageSequenceInputNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<GenerateOnScreenTextNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<LensfunNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<LevelsAdjustmentNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<RotateNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<PadNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<ResizeNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<SubclipInputNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<SubclipStreamInputNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<NodeData.MacroblockNodeData.VisualizeMacroblockNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<StabilizeNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<TimePadNodeData>(GetFilterComplexArguments);
             filterHandlers.Set<WatermarkNodeData>(GetFilterComplexArguments);

             return filterHandlers;
          }
       }))();

   /// <summary>
   /// Same lazy, locked construction as FilterHandlers, but the handlers here describe input
   /// streams and take no Variables.
   /// </summary>
   private TypedJumpTable<INodeData, IEnumerable<FileLabelContainer>> InputLabelHandlers =>
      inputLabelHandlers ??
      ((Func<TypedJumpTable<INodeData, IEnumerable<FileLabelContainer>>>)(() => {
          using(Lock.EnterScope()) {
             if(inputLabelHandlers != null) {
                return inputLabelHandlers;
             }

             inputLabelHandlers = new TypedJumpTable<INodeData, IEnumerable<FileLabelContainer>>();
             inputLabelHandlers.Set<FileGroupInputNodeData>(GetInputs);
             inputLabelHandlers.Set<FileInputNodeData>(GetInputs);
             inputLabelHandlers.Set<ConcatenateInputNodeData>(GetInputs);
             inputLabelHandlers.Set<AddSubtitleNodeData>(GetInputs);
             inputLabelHandlers.Set<SubclipInputNodeData>(GetInputs);
             inputLabelHandlers.Set<SubclipStreamInputNodeData>(GetInputs);
             inputLabelHandlers.Set<ImageSequenceInputNodeData>(GetInputs);
             inputLabelHandlers.Set<MarkerInputNodeData>(GetInputs);
             inputLabelHandlers.Set<StreamInputNodeData>(GetInputs);
             inputLabelHandlers.Set<FilterInputNodeData>(GetInputs);

             return inputLabelHandlers;
          }
       }))();

   /// <summary>
   /// EnterScope returns a scope whose disposal releases the lock, so the using blocks above
   /// release it on every return path.
   /// </summary>
   private Lock Lock { get; } = new Lock();

   /// <summary>
   /// Emits one source argument per stream the input node generates itself; an input with no
   /// generated streams yields nothing.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(BaseFileInputNodeData node, Variables variables) {
      foreach(FilterSpecBase filterSpecBase in node.GeneratedStreams) {
         yield return new FilterGraphSourceArgument<FilterSpecBase>(filterSpecBase);
      }
   }

   /// <summary>
   /// Bitmap subtitle codecs become an overlay that takes the subtitle stream as a second input;
   /// that input label comes from GetInputs for AddSubtitleNodeData. Text subtitles are burned in
   /// by a subtitle filter that reads the file and stream index itself. Any other kind of subtitle
   /// node yields nothing.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(AddSubtitleNodeData node, Variables variables) {
      if(node.SubtitleStreamNodeData is StreamInputNodeData streamNodeData) {
         if(IsImageSubtitleStream(streamNodeData.Stream)) {
            yield return new AddSubtitleOverlayFilterArgument();
         } else {
            yield return new ComplexFilterArgument<AddSubtitleFilter>(new AddSubtitleFilter {
               File = new(streamNodeData.FilePath),
               StreamIndex = streamNodeData.Stream.Index
            });
         }
      }
   }

   /// <summary>
   /// A visualization type other than spectrum or waves leaves filter null and yields no argument.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(AudioSpectrumNodeData node, Variables variables) {
      FilterSpecBase? filter;

      switch(node.Visualization) {
         case AudioSpectrumVisualization visual:
            filter = GetAudioSpectrumFilter(node, visual);

            break;

         case AudioWavesVisualization:
            filter = GetAudioWavesFilter(node);

            break;

         default:
            filter = null;

            break;
      }

      if(filter != null) {
         // With Split, Visit splits each consumed label in two. The first copy feeds this filter
         // and the second is registered under the node again, so the original stream stays
         // available downstream beside the visualization.
         yield return new ComplexFilterArgument<FilterSpecBase>(filter) {
            InputLinkStrategy = LabelLinkingStrategy.Split
         };
      }
   }

   /// <summary>
   /// Only the luma radius is set from the node.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(BlurNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<BoxBlurFilter>(new BoxBlurFilter {
         LumaRadius = node.Blur
      });
   }

   /// <summary>
   /// The canvas is built by first normalizing the frame rate and pixel format. The first input is
   /// padded out to the full canvas size at its location, and each later input is overlaid at its
   /// own location. The canvas text, drawn over a box, is added last.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(CanvasEditorNodeData node, Variables variables) {
      // InputData is read only after EnsureCalculated, and a null InputData yields no arguments at
      // all.
      node.EnsureCalculated();

      if(node.InputData == null) {
         yield break;
      }

      // Determine the maximum frame rate of all inputs
      if(variables.DataProvider?.TryGetData(node, out ProcessedInputsData concatData) ?? false) {
         // The frame rate filter is added only for a non-empty list, since Max throws on an empty
         // sequence; rates 25 and 29.97 give 29.97.
         if(concatData.InputFrameRates is { Count: not 0 } frameRates) {
            double maxFrameRate = frameRates.Max();

            yield return new ComplexFilterArgument<FramesPerSecondFilter>(new FramesPerSecondFilter {
               FramesPerSecond = maxFrameRate
            });
         }
      }

      yield return new ComplexFilterArgument<FormatFilter>(new FormatFilter("yuv420p"));

      for(int i = 0; i < node.InputData.Count; i++) {
         if(i == 0) {
            // Pad offsets are written as invariant-culture strings, so a fractional location such
            // as 10.5 stays "10.5" whatever the current culture.
            yield return new ComplexFilterArgument<CanvasEditorNodeData.CePadFilter>(new() {
               BackgroundColor = node.BackgroundColor,
               Width = node.CanvasSize.Width.AsFfmpegSize(),
               Height = node.CanvasSize.Height.AsFfmpegSize(),
               X = node.InputData[i].Location.X.ToString(CultureInfo.InvariantCulture),
               Y = node.InputData[i].Location.Y.ToString(CultureInfo.InvariantCulture)
            });
         } else {
            // The overlay casts to int, which truncates: a location of 10.7 becomes 10. Shortest
            // makes each overlay end with its shortest input.
            yield return new CanvasEditorNodeData.CeOverlayArgument {
               X = (int)node.InputData[i].Location.X,
               Y = (int)node.InputData[i].Location.Y,
               Shortest = true
            };
         }
      }

      // Apply the canvas text
      if(!string.IsNullOrWhiteSpace(node.CanvasText)) {
         // The box uses the canvas background colour at the text position. Width and height are
         // left unset, and it comes before the text so the text is drawn over it.
         yield return new ComplexFilterArgument<DrawBoxFilter>(new() {
            Color = node.BackgroundColor,
            X = node.CanvasTextPosition?.X,
            Y = node.CanvasTextPosition?.Y
         });

         // The font path comes from a static lookup on the node type, not from the node instance.
         yield return new ComplexFilterArgument<DrawTextFilter>(new() {
            FontFilePath = CanvasEditorNodeData.GetFontFilePath(),
            FontColor = node.CanvasTextForecolor,
            FontSize = node.CanvasTextFontSize,
            Text = node.CanvasText,
            StartFrameNumber = _StartingFrameNumber.Value,
            X = node.CanvasTextPosition?.X,
            Y = node.CanvasTextPosition?.Y
         });
      }
   }

   /// <summary>
   /// The pad size comes from data precomputed by the data provider when it has some for this node.
   /// Otherwise the largest width and height among all labelled input streams are used, across
   /// every input file and not only this node's. The concat argument is always emitted last.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(ConcatenateNodeData node, Variables variables) {
      // Determine the maximum size of all inputs
      if(variables.DataProvider?.TryGetData(node, out ProcessedInputsData concatData) ?? false) {
         // Without a PadInputSize no pad filter is added, even though provider data exists.
         if(concatData.PadInputSize.HasValue) {
            var padFilter = PadFilter.Centered with {
               Width = concatData.PadInputSize.Value.Width.ToString(CultureInfo.InvariantCulture),
               Height = concatData.PadInputSize.Value.Height.ToString(CultureInfo.InvariantCulture)
            };

            yield return new ComplexFilterArgument<PadFilter>(padFilter);
         }

         // Set the sample aspect ratio
         if(concatData.SetSar) {
            // Forces square pixels so that segments with different sample aspect ratios can be
            // joined.
            yield return new ComplexFilterArgument<SetSarFilter>(new("1/1"));
         }
      } // Fallback to estimating based on final inputs
      else {
         // Only video labels carry a VideoSize, so the filter drops audio and subtitle labels; if
         // nothing remains, no pad is emitted.
         var inputLabels = variables.InputLabels
                                    .Where(x => x.VideoSize.HasValue)
                                    .ToList();

         if(inputLabels.Count != 0) {
            // Width and height are maximized separately: inputs of 1920x800 and 1440x1080 give a
            // 1920x1080 pad.
            int maxWidth = inputLabels.Max(x => x.VideoSize!.Value.Width);
            int maxHeight = inputLabels.Max(x => x.VideoSize!.Value.Height);

            var padFilter = PadFilter.Centered with {
               Width = maxWidth.ToString(CultureInfo.InvariantCulture),
               Height = maxHeight.ToString(CultureInfo.InvariantCulture)
            };

            yield return new ComplexFilterArgument<PadFilter>(padFilter);
         }
      }

      // Segment contents follow the node's stream types, and InputOrder passes the node's chosen
      // input ordering.
      yield return new ConcatArgument {
         SegmentContents = node.StreamTypes.ToList(),
         InputOrder = node.OrderedInputIndexes
      };
   }

   /// <summary>
   /// The sizes are converted with AsFfmpegSize, while X and Y are passed through as the node holds
   /// them.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(CropNodeData node, Variables variables) {
      var filter = new CropFilter {
         Width = node.Size.Width.AsFfmpegSize(),
         Height = node.Size.Height.AsFfmpegSize(),
         X = node.X,
         Y = node.Y
      };

      yield return new ComplexFilterArgument<CropFilter>(filter);
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(DecimateNodeData node, Variables variables) {
      // The threshold goes through Between(0, 100) and is divided by 100. The same fraction then
      // drives all three parameters, each taken between its Min and Max constant on
      // DecimateNodeData.
      var percent = (decimal)node.Threshold.Between(0.0, 100.0) / 100;
      var valor = MathMixins.GetLinerValue(DecimateNodeData.MinFrac, DecimateNodeData.MaxFrac, percent);
      // The high and low thresholds are cast to int?, which drops any fractional part of the
      // computed value.
      var high = (int?)MathMixins.GetLinerValue(DecimateNodeData.MinHigh, DecimateNodeData.MaxHigh, percent);
      var low = (int?)MathMixins.GetLinerValue(DecimateNodeData.MinLow, DecimateNodeData.MaxLow, percent);

      yield return new ComplexFilterArgument<DecimateFilter>(new() {
         Frac = valor,
         HighThreshold = high,
         LowThreshold = low
      });
   }

   /// <summary>
   /// Only the Default mode emits a filter; every other mode leaves the stream untouched.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(DeinterlaceNodeData node, Variables variables) {
      if(node.Mode == DeinterlaceOption.Default) {
         yield return new ComplexFilterArgument<DeinterlaceFilter>(new() {
            DeinterlaceMode = DeinterlaceFilter.Mode.SendFrame
         });
      }
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(ExtractFramesNodeData node, Variables variables) {
      // Each condition becomes its own select filter in the chain, so a frame must pass all of
      // them. With no conditions, no argument is produced.
      return GetConditions().Select(e => new ComplexFilterArgument<SelectFilter>(new() {
         Expression = e
      }));

      IEnumerable<string> GetConditions() {
         if(node.FrameType != SelectFrameType.AllFrames && node.FrameType.GetValue() is { } frameTypeValue) {
            yield return frameTypeValue;
         }

         if(node.EveryNthFrame is { } frame) {
            // The comma is escaped for the filter graph. With EveryNthFrame 5 this keeps frames 0,
            // 5, 10 and so on.
            yield return $"not(mod(n\\,{frame}))";
         }
      }
   }

   /// <summary>
   /// For H.264 with even sizes forced, odd dimensions are padded up by one: 1919x1081 becomes
   /// 1920x1082, and even sizes are unchanged.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(FfmpegOutputNodeData node, Variables variables) {
      if(node is { TranscodeVideo: TranscodeVideo.H264, H264ForceEvenSize: true }) {
         var filter = new PadFilter {
            Width = "iw+mod(iw\\,2)",
            Height = "ih+mod(ih\\,2)"
         };

         yield return new ComplexFilterArgument<PadFilter>(filter);
      }
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(ImageSequenceInputNodeData node, Variables variables) {
      // A filter is added only when both values are set. StartNumber is not part of the
      // expression: 100 frames gives between(n,0,99).
      if(node.StartNumber != null && node.NumberOfFrames != null) {
         yield return new ComplexFilterArgument<SelectFilter>(new() {
            Expression = $"between(n\\,0\\,{node.NumberOfFrames.Value - 1})"
         });
      }
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(GenerateOnScreenTextNodeData node, Variables variables) {
      // Video timestamps are reset to start at zero before any drawing.
      yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Video with {
         Expression = "PTS-STARTPTS"
      });

      // The box is drawn only when Opacity is above zero and the background colour is not fully
      // transparent. Its alpha is replaced by Opacity times 255, truncated, so 0.5 gives 127.
      if(node.Opacity > 0) {
         if(node.BackgroundColor.A > 0) {
            var backgroundColor = node.BackgroundColor;

            backgroundColor.A = (byte)(node.Opacity * 255);

            yield return new ComplexFilterArgument<DrawBoxFilter>(new() {
               Color = backgroundColor,
               X = node.PositionX,
               Y = node.PositionY,
               Width = node.Width,
               Height = node.Height
            });
         }
      }

      // Whitespace-only text draws nothing, though the timestamp reset above is still emitted.
      if(!string.IsNullOrWhiteSpace(node.DrawTextLabel)) {
         yield return new ComplexFilterArgument<DrawTextFilter>(new() {
            FontFilePath = node.FontFilePath,
            FontColor = node.ForeColor,
            CountFramesFromZero = node.CountFramesFromZero,
            FontSize = node.Size,
            Text = node.DrawTextLabel,
            StartFrameNumber = _StartingFrameNumber.Value,
            X = node.PositionX,
            Y = node.PositionY
         });
      }
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(RotateNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<RotateFilter>(new() {
         Angle = node.RotateAngle,
         HorizontalFlip = node.HorizontalFlip,
         VerticalFlip = node.VerticalFlip
      });
   }

   /// <summary>
   /// Only Scale comes from the node; the camera and lens identifiers are fixed strings.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(LensfunNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<LensfunFilter>(new() {
         Scale = node.Scale,
         CameraMake = "Investigate",
         CameraModel = "CustomCamera",
         LensModel = "CustomLense"
      });
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(LevelsAdjustmentNodeData node, Variables variables) {
      // The node's 0–255 range is mapped to curve points: input Min/255 goes to black and Max/255
      // to white. Min 16 and Max 235 give (0.0627, 0) and (0.9216, 1).
      yield return new ComplexFilterArgument<CurvesFilter>(new() {
         MasterLow = new(node.Range.Min / 255.0, 0),
         MasterHigh = new(node.Range.Max / 255.0, 1)
      });
   }

   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(PadNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<PadFilter>(new() {
         Height = node.Size.Height.AsFfmpegSize(),
         Width = node.Size.Width.AsFfmpegSize(),
         X = node.X,
         Y = node.Y
      });
   }

   /// <summary>
   /// The interpolation method is cast straight to ScalingAlgorithm, so the numeric values of the
   /// two enums must line up. Only MaintainAspectRatio == true requests Decrease; false or null
   /// leaves it unset.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(ResizeNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<ScaleFilter>(new() {
         Width = node.Size.Width.AsFfmpegSize(),
         Height = node.Size.Height.AsFfmpegSize(),
         Algorithm = (ScalingAlgorithm)node.InterpolationMethod,
         ForceAspectRatio = node.MaintainAspectRatio == true ? ForceAspectRatio.Decrease : null
      });
   }

   /// <summary>
   /// Frame numbers in the select expression count from where decoding begins. The first
   /// DistanceToStartingFrame frames are dropped, and InFrame through OutFrame are kept inclusive.
   /// With a distance of 3, InFrame 100 and OutFrame 150 this gives between(n,3,53), which is 51
   /// frames.
   /// </summary>
   private static ComplexFilterArgument<SelectFilter> SelectSubclip(Subclip clip) {
      int startDistance = clip.DistanceToStartingFrame;
      int startFrame = clip.InFrame.Index;
      int endFrame = clip.OutFrame.Index;
      string condition = $"between(n\\,{startDistance}\\,{endFrame - startFrame + startDistance})";

      return new(new() {
         Expression = condition
      });
   }

   /// <summary>
   /// The order matters here. Generated sources come first, then frame selection and a video
   /// timestamp reset. Audio follows: an unknown layout is forced to stereo, audio is trimmed to
   /// the subclip start, and audio timestamps are reset.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(SubclipInputNodeData node, Variables variables) {
      foreach(IComplexFilterArgument l in GetFilterComplexArguments((BaseFileInputNodeData)node, variables)) {
         yield return l;
      }

      yield return SelectSubclip(node.Subclip);

      yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Video with {
         Expression = "PTS-STARTPTS"
      });

      // If any audio stream of the node has a null or "unknown" channel layout, stereo is forced
      // for the audio chain.
      if(node.Streams.Any(s => s.Stream.IsAudio && s.Stream.ChannelLayout is null or "unknown")) {
         yield return new ComplexFilterArgument<AFormatFilter>(new AFormatFilter {
            ChannelLayouts = "stereo"
         });
      }

      // The offset is the time between the starting frame and its starting keyframe, with missing
      // times counted as their default. A start at 10.4 s with the keyframe at 10.0 s trims 0.4 s.
      yield return new ComplexFilterArgument<AudioTrimFilter>(new() {
         Offset = node.Subclip.StartingFrame.AdjustedTimePosition.GetValueOrDefault() - node.Subclip.StartingKeyFrame.AdjustedTimePosition.GetValueOrDefault()
      });

      yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Audio with {
         Expression = "PTS-STARTPTS"
      });
   }

   /// <summary>
   /// This works like the file-based subclip handler, but for a single stream and without generated
   /// sources. Here the audio timestamp reset comes before the layout fix and the trim.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(SubclipStreamInputNodeData node, Variables variables) {
      yield return SelectSubclip(node.Subclip);

      yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Video with {
         Expression = "PTS-STARTPTS"
      });

      yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Audio with {
         Expression = "PTS-STARTPTS"
      });

      if(node.Stream.ChannelLayout is null or "unknown") {
         yield return new ComplexFilterArgument<AFormatFilter>(new AFormatFilter {
            ChannelLayouts = "stereo"
         });
      }

      yield return new ComplexFilterArgument<AudioTrimFilter>(new() {
         Offset = node.Subclip.StartingFrame.AdjustedTimePosition.GetValueOrDefault() - node.Subclip.StartingKeyFrame.AdjustedTimePosition.GetValueOrDefault()
      });
   }

   /// <summary>
   /// The selected vector kinds are OR-ed into one flag set. With none selected, no codec view
   /// filter is emitted.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(NodeData.MacroblockNodeData.VisualizeMacroblockNodeData node, Variables variables) {
      if(node.IncludeForwardPredictedMotionVectorsOfPFrames || node.IncludeForwardPredictedMotionVectorsOfBFrames || node.IncludeBackwardPredictedMotionVectorsOfBFrames) {
         var vectors = default(MotionVectors);

         if(node.IncludeForwardPredictedMotionVectorsOfPFrames) {
            vectors |= MotionVectors.ForwardPredictedPFrames;
         }

         if(node.IncludeForwardPredictedMotionVectorsOfBFrames) {
            vectors |= MotionVectors.ForwardPredictedBFrames;
         }

         if(node.IncludeBackwardPredictedMotionVectorsOfBFrames) {
            vectors |= MotionVectors.BackwardPredictedBFrames;
         }

         var filter = new CodecViewFilter {
            MotionVectors = vectors
         };

         yield return new ComplexFilterArgument<CodecViewFilter>(filter);
      }
   }

   /// <summary>
   /// The pixel format is fixed to yuv420p before the stabilization placeholder, which carries the
   /// node's shakiness and smoothing.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(StabilizeNodeData node, Variables variables) {
      yield return new ComplexFilterArgument<FormatFilter>(new FormatFilter("yuv420p"));
      yield return new StabilizePlaceholderArgument(node.Shakiness, node.Smoothing);
   }

   /// <summary>
   /// The node passes through unchanged when neither a start nor a stop duration is set.
   /// </summary>
   private static IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(TimePadNodeData node, Variables variables) {
      if(node is { StartDuration: null, StopDuration: null }) {
         yield break;
      }

      if(node.FrameRate is { } fps) {
         // Timestamps are rebuilt from the frame count at the node's rate, formatted invariantly
         // so the decimal point survives any culture: 29.97 gives N/(29.97*TB).
         yield return new ComplexFilterArgument<SetPtsFilter>(SetPtsFilter.Video with {
            Expression = FormattableString.Invariant($"N/({fps}*TB)")
         });
      }

      yield return new ComplexFilterArgument<TPadFilter>(new() {
         CloneFirst = node.CloneFirst,
         StartDuration = node.StartDuration,
         StopDuration = node.StopDuration,
         CloneLast = node.CloneLast
      });

      // Audio is delayed by the start padding, or by zero when only stop padding is set, so it
      // keeps pace with the padded video start.
      yield return new ComplexFilterArgument<AudioDelayFilter>(new([node.StartDuration ?? TimeSpan.Zero]));
   }

   /// <summary>
   /// This handler is not static because CreateLabel updates the instance's label counters. The
   /// watermark file must exist at build time, and its label has the "watermark" prefix with input
   /// index -1.
   /// </summary>
   private IEnumerable<IComplexFilterArgument> GetFilterComplexArguments(WatermarkNodeData node, Variables variables) {
      if(!string.IsNullOrWhiteSpace(node.Watermark) && File.Exists(node.Watermark)) {
         yield return new WatermarkFilterArgument(node.Alignment) {
            File = new(node.Watermark),
            Alpha = node.Alpha,
            Label = CreateLabel("watermark", StreamTypes.Video, -1)
         };
      }
   }

   /// <summary>
   /// Colorized maps to the rainbow scheme and any other mode to intensity. AsSingleImage picks the
   /// picture variant, and the record copy sets its size and scheme.
   /// </summary>
   private static FilterSpecBase? GetAudioSpectrumFilter(AudioSpectrumNodeData node, AudioSpectrumVisualization visual) {
      ShowSpectrumFilterBase.SpectrumColorScheme mode = visual.ColorMode == ColorMode.Colorized
                                                           ? ShowSpectrumFilterBase.SpectrumColorScheme.Rainbow
                                                           : ShowSpectrumFilterBase.SpectrumColorScheme.Intensity;

      ShowSpectrumFilterBase filter = !node.AsSingleImage
                                         ? new ShowSpectrumFilter()
                                         : new ShowSpectrumPicFilter();

      return filter with {
         Size = node.Size,
         ColorScheme = mode
      };
   }

   /// <summary>
   /// Same single-image choice as the spectrum filter, with only the size set.
   /// </summary>
   private static FilterSpecBase? GetAudioWavesFilter(AudioSpectrumNodeData node) {
      ShowWavesFilterBase filter = !node.AsSingleImage
                                      ? new ShowWavesFilter()
                                      : new ShowWavesPicFilter();

      return filter with {
         Size = node.Size
      };
   }

   private IEnumerable<FileLabelContainer> GetInputs(FileGroupInputNodeData node) {
      // Each file in the group goes back through the input-label table, and the results are
      // flattened; a file with no handler, or a null result, adds nothing.
      return node.Files.SelectMany(bf => InputLabelHandlers.Process(bf) ?? []);
   }

   /// <summary>
   /// Yields one container holding only the subclip's stream, and only when the file node's stream
   /// metadata is known.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(SubclipStreamInputNodeData node) {
      if(node.FileNodeData.Metadata?.Streams is not null) {
         var streamDescriptor = new StreamDescriptor(node.Stream);

         yield return new FileLabelContainer(streamDescriptor);
      }
   }

   /// <summary>
   /// All streams share one container and so one input file index. It holds the stream the subclip
   /// selects, every audio stream, and one descriptor per generated stream, with index -1 and the
   /// type taken from its outputs.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(SubclipInputNodeData node) {
      if(node.Metadata?.Streams is null) {
         yield break;
      }

      IEnumerable<INPUT.Lib.Models.Stream> streams = node.Metadata.Streams.Where(x => x.Index == node.Subclip.StreamIndex || x.IsAudio);

      var list = new List<StreamDescriptor>();

      list.AddRange(streams.Select(x => new StreamDescriptor(x)));
      list.AddRange(node.GeneratedStreams.Select(f => new StreamDescriptor(-1, (StreamTypes)f.Outputs)));

      StreamDescriptor[] mapping = list.ToArray();

      yield return new FileLabelContainer(mapping);
   }

   /// <summary>
   /// Every stream in the metadata is included, followed by the generated streams. Without metadata
   /// the node yields no container, so it takes no input file index.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(FileInputNodeData node) {
      if(node.Metadata?.Streams is null) {
         yield break;
      }

      var list = new List<StreamDescriptor>();

      list.AddRange(node.Metadata.Streams.Select(x => new StreamDescriptor(x) {
         Index = x.Index
      }));
      list.AddRange(node.GeneratedStreams.Select(f => new StreamDescriptor(-1, (StreamTypes)f.Outputs)));

      StreamDescriptor[] mapping = list.ToArray();

      yield return new FileLabelContainer(mapping);
   }

   private IEnumerable<FileLabelContainer> GetInputs(ConcatenateInputNodeData node) {
      // Delegates to the wrapped input's handler; no input, or no handler result, gives an empty
      // sequence.
      return (node.Input is { } input ? InputLabelHandlers.Process(input) : null) ?? [];
   }

   /// <summary>
   /// Only bitmap subtitles need the stream as an overlay input, which matches the
   /// AddSubtitleNodeData filter handler.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(AddSubtitleNodeData node) {
      if(node.SubtitleStreamNodeData is StreamInputNodeData { Stream: var stream } && IsImageSubtitleStream(stream)) {
         yield return new FileLabelContainer(new StreamDescriptor(stream));
      }
   }

   /// <summary>
   /// An image sequence is one video stream at index 0.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(ImageSequenceInputNodeData node) {
      yield return new FileLabelContainer(new StreamDescriptor(0, StreamTypes.Video));
   }

   /// <summary>
   /// The marker's video comes first at index 0, followed by its generated streams.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(MarkerInputNodeData node) {
      var inputs = new List<StreamDescriptor> { new(0, StreamTypes.Video) };

      inputs.AddRange(node.GeneratedStreams.Select(x => new StreamDescriptor(-1, (StreamTypes)x.Outputs)));

      yield return new FileLabelContainer(inputs.ToArray());
   }

   private static IEnumerable<FileLabelContainer> GetInputs(StreamInputNodeData node) {
      yield return new FileLabelContainer(new StreamDescriptor(node.Stream.Index, node.Stream.Types));
   }

   /// <summary>
   /// Stream indexes here are positions in the node's stream list, not indexes taken from file
   /// metadata.
   /// </summary>
   private static IEnumerable<FileLabelContainer> GetInputs(FilterInputNodeData node) {
      yield return new FileLabelContainer(node.Streams.Select((x, i) => new StreamDescriptor(i, (StreamTypes)x.Outputs) {
         Index = i
      }).ToArray());
   }

   /// <summary>
   /// Runs in three phases: label the input streams, fill in on-screen text start times, then link
   /// the filters node by node.
   /// </summary>
   public FilterComplexArgument Visit(Graph<INodeData> graph, IDataProvider provider) {
      var labelTracker = new OutputLabelTracker();
      var inputLabels = new List<StreamInputLinkLabel>();
      // GetNodes gives each node once. The queue both lists the nodes to scan for inputs and
      // drives the processing loop.
      var allNodes = new Queue<INodeData>(GetNodes(graph));
      // Grows by one per container, so each container is one ffmpeg input file. A file input
      // followed by a two-file group gets indexes 0, 1 and 2.
      int inputFileIndex = 0;

      // Scan all input nodes for input labels

      foreach(var (inputNodeData, fileLabelContainer) in GetInputNodes()) {
         // A node with no handler yields an empty sequence and uses no index.
         foreach(var fileLabelContainerArg in fileLabelContainer ?? []) {
            // Only pure video, audio or subtitle labels are kept, but the file index is still used
            // up even if every label is dropped.
            var labels = fileLabelContainerArg.GetLabels(inputFileIndex)
                                              .Where(x => x.StreamTypes is StreamTypes.Video or StreamTypes.Audio or StreamTypes.Subtitle)
                                              .ToList();

            inputLabels.AddRange(labels);
            labelTracker.Add(inputNodeData, labels);

            inputFileIndex++;
         }
      }

      // Gather the start time information of generated on screen text nodes from their preceding inputs.

      foreach(var node in allNodes.OfType<GenerateOnScreenTextNodeData>()) {
         // Metadata is sought in a fixed order: the first preceding stream input, then marker
         // input, then file input, using the first stream of that file input. If none is found,
         // the node's start time is left as it was.
         var inputNodeData = graph.GetAllPreviousItems(node)
                                  .OfType<StreamInputNodeData>().FirstOrDefault();

         if(inputNodeData is not null) {
            SetOstDateTimeInfo(node, inputNodeData.NodeMetadata);
         } else {
            MarkerInputNodeData? markerInputNodeData = graph.GetAllPreviousItems(node)
                                                            .OfType<MarkerInputNodeData>().FirstOrDefault();

            if(markerInputNodeData is not null) {
               SetOstDateTimeInfo(node, markerInputNodeData.NodeMetadata);
            } else {
               FileInputNodeData? fileInputNodeData = graph.GetAllPreviousItems(node)
                                                           .OfType<FileInputNodeData>().FirstOrDefault();

               if(fileInputNodeData is not null) {
                  SetOstDateTimeInfo(node, fileInputNodeData.Streams.FirstOrDefault()?.NodeMetadata);
               }
            }
         }
      }

      // Every input label goes into Variables, so handlers such as concatenate can look at streams
      // beyond their own inputs.
      Variables variables = new(inputLabels, provider);
      var processedNodes = new HashSet<INodeData>();

      // Graph items outside the queue count as already processed, so they never hold back the
      // nodes that depend on them.
      foreach(INodeData item in graph.GetAllItems().Except(allNodes)) {
         processedNodes.Add(item);
      }

      // Use a queue to iteratively process nodes until all inputs are available for linking the output of previous nodes

      _StartingFrameNumber.Value = 0;

      // A node is processed only after all its predecessors have been. Otherwise it goes back to
      // the end of the queue, so the loop can only finish if every predecessor is eventually
      // processed.
      while(allNodes.Count > 0) {
         var node = allNodes.Dequeue();
         // A subclip sets the starting frame to its start frame index and a marker to its source
         // frame index. Any other node keeps the value, so text nodes get the value of the most
         // recent such input in dequeue order, even one that was then re-queued.
         _StartingFrameNumber.Value = node is SubclipInputNodeData subClipNode ? subClipNode.Subclip.StartingFrame.Index
                                      : node is MarkerInputNodeData markerInputNode ? markerInputNode.SourceFrame.Index
                                      : _StartingFrameNumber.Value;

         if(!graph.GetAllPreviousItems(node).All(processedNodes.Contains)) {
            allNodes.Enqueue(node);

            continue;
         }

         processedNodes.Add(node);

         // Gather arguments
         IEnumerable<IComplexFilterArgument>? arguments = GetFilterArguments(node, variables);
         // Tracks the last argument that actually got inputs; the split step below runs only when
         // there is one.
         IComplexFilterArgument? lastTrueArg = null;

         foreach(IComplexFilterArgument argument in arguments) {
            // Link inputs
            var inputLabelOptions = labelTracker.GetAvailable(node, graph.GetPreviousItems(node, true)).ToList();

            // The argument chooses which offered labels it accepts, and they are appended to its
            // Inputs as they are consumed.
            foreach(IFfmpegFilterComplexLinkLabel label in ConsumeAcceptableInputs(argument, inputLabelOptions)) {
               switch (argument.InputLinkStrategy) {
                  // The label is swapped for the split's first output, and the split's other
                  // outputs stay available under this node.
                  case LabelLinkingStrategy.Split: {
                     IComplexFilterArgument? arg = GetSplitArgument(label);

                     if(arg is not null) {
                        argument.Inputs.Remove(label);
                        argument.Inputs.Add(arg.Outputs.First());

                        _Arguments.Add(arg);

                        labelTracker.Add(node, arg.Outputs.Skip(1));
                     }

                     break;
                  }
               }

               // Recording the use makes a named filter output unavailable to everyone, while an
               // input stream label becomes unavailable only to this node.
               labelTracker.MarkUsedBy(label, node);
            }

            // Link outputs
            if(argument.Inputs.Count != 0) {
               lastTrueArg = argument;

               var output = GetOutputsForArgument(argument).ToList();

               // Outputs are registered under the current node, so the node's successors can find
               // them through the tracker.
               EnumerableMixins.AddRange(argument.Outputs, output);
               labelTracker.Add(node, output);

               // The check keeps an argument from being added to the list twice.
               if(!_Arguments.Contains(argument)) {
                  _Arguments.Add(argument);
               }
            }
         }

         // Apply split for every output
         int nextItemCount = graph.GetNextItems(node).Count();

         // When a node feeds several successors, each of its available labels is split into that
         // many copies. With three successors, one video output becomes a three-way split.
         if(nextItemCount > 1 && lastTrueArg is not null) {
            var labels = labelTracker.GetAvailable(node, [node]).ToList();

            foreach(IFfmpegFilterComplexLinkLabel label in labels) {
               // The original label is marked used so that it is neither consumed directly nor
               // reported as dangling.
               labelTracker.MarkUsedBy(label, node);

               var splitArg = GetSplitArgument(label, nextItemCount);

               // A null split stops splitting the node's remaining labels.
               if(splitArg is null) {
                  // Could not split, label cannot be consumed

                  break;
               }

               // Reassign split output to labels
               _Arguments.Add(splitArg);
               // All copies share a fresh group id, so GetAvailable offers just one copy per
               // query. Once a successor consumes that copy, the next unused copy is offered to
               // the next successor.
               labelTracker.Add(node, splitArg.Outputs, Guid.NewGuid().ToString("N"));
            }
         }
      }

      // Assign dangling labels

      foreach(var unusedLabel in labelTracker.GetAllUnused()) {
         // Every unconsumed label becomes an output label, with duplicates skipped.
         if(!_OutputLabels.Contains(unusedLabel)) {
            _OutputLabels.Add(unusedLabel);
         }
      }

      if(_Arguments.Count > 0) {
         // A temporary file path is created and registered with the provider for cleanup, then
         // handed to the result together with the collected arguments.
         string path = Path.GetTempFileName();

         provider.AddCleanup(new FileInfo(path));

         return new(loggerFactory.CreateLogger<FilterComplexArgument>()) {
            Path = path,
            FilterArguments = _Arguments
         };
      }

      // With no filter arguments, null is returned despite the non-nullable return type, so
      // callers must check for it.
      return null!;

      // This is a lazy iterator over the queue, run by the first foreach before the processing
      // loop starts taking nodes out of it.
      IEnumerable<(INodeData Node, IEnumerable<FileLabelContainer> Containers)> GetInputNodes() {
         foreach(INodeData inputNode in allNodes) {
            IEnumerable<FileLabelContainer>? containers = GetInputLabels(inputNode);

            if(containers != null) {
               yield return (inputNode, containers);
            }
         }
      }
   }

   /// <summary>
   /// Missing metadata is passed straight to the extension methods. When uniqueness of timestamps
   /// is unknown (null), millisecond precision is assumed.
   /// </summary>
   private static void SetOstDateTimeInfo(GenerateOnScreenTextNodeData generateOnScreenTextNodeData, Metadata? metadata) {
      generateOnScreenTextNodeData.StartTime = metadata.GetFileDateTime();
      generateOnScreenTextNodeData.MillisecondPrecision = metadata.GetNodeHasUniqueTimestamps() ?? true;
   }

   /// <summary>
   /// Distinct ensures that a node reachable by several paths is queued only once.
   /// </summary>
   protected virtual IEnumerable<INodeData> GetNodes(Graph<INodeData> graph) {
      return graph.GetAllItemsFromRoot().Distinct();
   }

   /// <summary>
   /// A missing handler, or a null result, means the node adds no filters.
   /// </summary>
   protected virtual IEnumerable<IComplexFilterArgument> GetFilterArguments(INodeData node, Variables variables) {
      return FilterHandlers.Process(node, variables) ?? [];
   }

   /// <summary>
   /// A missing handler, or a null result, means the node is not an input and uses no file index.
   /// </summary>
   protected virtual IEnumerable<FileLabelContainer> GetInputLabels(INodeData node) {
      return InputLabelHandlers.Process(node) ?? [];
   }

   /// <summary>
   /// Gives one label per output stream type. An output keeps the file index of the input at the
   /// same position only when the input and output counts match; otherwise it gets -1, as for a
   /// split with one input and two outputs. The Select is lazy and every enumeration calls
   /// CreateLabel again, so callers must enumerate it only once.
   /// </summary>
   private IEnumerable<IFfmpegFilterComplexLinkLabel> GetOutputsForArgument(IComplexFilterArgument argument) {
      var outputStreamTypes = argument.GetOutputStreamTypes().ToList();

      return outputStreamTypes.Select((x, i) => {
         int inputIndex = argument.Inputs.Count == outputStreamTypes.Count ? argument.Inputs[i].InputFileIndex : -1;

         return CreateLabel(argument, x, inputIndex);
      });
   }

   /// <summary>
   /// Labels are wrapped so the argument can select among them, and the selection is copied into a
   /// list before Inputs is changed.
   /// </summary>
   private static List<IFfmpegFilterComplexLinkLabel> ConsumeAcceptableInputs(IComplexFilterArgument argument, IEnumerable<IFfmpegFilterComplexLinkLabel> labels) {
      var consumed = new List<IFfmpegFilterComplexLinkLabel>();

      foreach(FilterComplexInput input in argument.GetInputStreams(labels.Select(x => new FilterComplexInput(x)))
                                                  .Cast<FilterComplexInput>()
                                                  .ToList()) {
         consumed.Add(input.Label);

         argument.Inputs.Add(input.Label);
      }

      return consumed;
   }

   /// <summary>
   /// Only video and audio labels can be split; any other stream type throws NotSupportedException.
   /// Two outputs are made by default, and the split consumes the label it is given.
   /// </summary>
   private SplitFilterArgument? GetSplitArgument(IFfmpegFilterComplexLinkLabel label, int outputs = 2) {
      SplitFilter filter;

      switch(label.StreamTypes) {
         case StreamTypes.Video:
            filter = SplitFilter.Video;

            break;

         case StreamTypes.Audio:
            filter = SplitFilter.Audio;

            break;

         default:
            throw new NotSupportedException($"Cannot split {label.StreamTypes}.");
      }

      SplitFilterArgument splitFilter = new(filter with {
         Count = outputs
      });

      splitFilter.Inputs.Add(label);
      EnumerableMixins.AddRange(splitFilter.Outputs, GetOutputsForArgument(splitFilter));

      return splitFilter;
   }

   /// <summary>
   /// Returns the live list, so later Visit calls on this instance change what callers see.
   /// </summary>
   public IList<IFfmpegFilterComplexLinkLabel> GetCurrentOutputLabels() {
      return _OutputLabels;
   }

   public IList<IComplexFilterArgument> GetArguments() {
      return _Arguments;
   }

   private NamedLinkedLabel CreateLabel(IComplexFilterArgument argument, StreamTypes streamTypes, int inputFileIndex) {
      string labelPrefix = GetArgumentLabelPrefix(argument);

      return CreateLabel(labelPrefix, streamTypes, inputFileIndex);
   }

   /// <summary>
   /// Combines the prefix, the stream type description (falling back to the description of All) and
   /// a per-base counter starting at 1. Two video watermark labels therefore differ only in their
   /// suffixes 1 and 2.
   /// </summary>
   private NamedLinkedLabel CreateLabel(string labelPrefix, StreamTypes streamTypes, int inputFileIndex) {
      string baseLabel = labelPrefix + (streamTypes.GetDescription() ?? StreamTypes.All.GetDescription());
      int labelCount = 0;

      if(_LabelsByCount.TryGetValue(baseLabel, out var count)) {
         labelCount = count;
      }

      _LabelsByCount[baseLabel] = ++labelCount;

      return new(baseLabel + labelCount, streamTypes, inputFileIndex);
   }

   private static string GetArgumentLabelPrefix(IComplexFilterArgument argument) {
      // Without a FilterName the prefix is the type name with every "Argument" removed, in lower
      // case: ConcatArgument gives "concat".
      return argument.FilterName ?? argument.GetType().Name.Replace("Argument", "", StringComparison.Ordinal).ToLowerInvariant();
   }

   private static bool IsImageSubtitleStream(INPUT.Lib.Models.Stream stream) {
      // These are bitmap subtitle codecs, which must be overlaid rather than rendered as text.
      return stream.CodecName is "dvb_subtitle" or "dvd_subtitle" or "hdmv_pgs_subtitle" or "xsub";
   }

   /// <summary>
   /// Records, for each node, the labels it owns and the nodes that have consumed each one.
   /// </summary>
   private class OutputLabelTracker {
      private readonly Dictionary<INodeData, List<LabelTracker>> _LabelsByNode = [];

      /// <summary>
      /// Labels are stored under the owning node with an optional group id; split copies share one
      /// group id.
      /// </summary>
      public void Add(INodeData node, IEnumerable<IFfmpegFilterComplexLinkLabel> labels, string? groupId = null) {
         _LabelsByNode.SetOrAdd(node, labels.Select(x => new LabelTracker(x, node, groupId)));
      }

      /// <summary>
      /// Walks the given nodes' labels in order, yielding those available to forNode and at most
      /// one label per group in each call.
      /// </summary>
      public IEnumerable<IFfmpegFilterComplexLinkLabel> GetAvailable(INodeData forNode, IEnumerable<INodeData> relevantNodes) {
         var seenGroups = new HashSet<string>();

         foreach(INodeData node in relevantNodes) {
            if(_LabelsByNode.TryGetValue(node, out var labels)) {
               foreach(LabelTracker tracker in labels.Where(x => x.IsAvailableFor(forNode))) {
                  if(tracker.GroupId is null || seenGroups.Add(tracker.GroupId)) {
                     yield return tracker.Label;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Returns labels with no consumer recorded, from all nodes.
      /// </summary>
      public IEnumerable<IFfmpegFilterComplexLinkLabel> GetAllUnused() {
         return _LabelsByNode.Values.SelectMany(x => x)
                             .Where(x => !x.IsUsed)
                             .Select(x => x.Label);
      }

      /// <summary>
      /// The use is recorded on every tracker holding an equal label, including one stored under
      /// several nodes.
      /// </summary>
      public void MarkUsedBy(IFfmpegFilterComplexLinkLabel input, INodeData node) {
         foreach(LabelTracker nodeLabelComplex in _LabelsByNode.Values.SelectMany(x => x)
                                                               .Where(x => Equals(x.Label, input))) {
            nodeLabelComplex.UsedBy.Add(node);
         }
      }

      private class LabelTracker(IFfmpegFilterComplexLinkLabel label, INodeData key, string? groupId) {
         public IFfmpegFilterComplexLinkLabel Label { get; } = label;
         public string? GroupId { get; } = groupId;
         public ICollection<INodeData> UsedBy { get; } = new List<INodeData>();
         public bool IsUsed => UsedBy.Count != 0;

         /// <summary>
         /// Labels that are not NamedLinkedLabel, such as input stream labels, can feed many nodes.
         /// Each node may consume one only once, and never the node that owns it. Named filter
         /// outputs can be consumed only once.
         /// </summary>
         private bool IsReusable => Label is not NamedLinkedLabel;

         public bool IsAvailableFor(INodeData node) {
            if(IsReusable) {
               return !UsedBy.Contains(key) && !UsedBy.Contains(node);
            }

            return !IsUsed;
         }
      }
   }

   /// <summary>
   /// Adapts a label to the input interface, exposing the label's file index and stream types.
   /// </summary>
   [DebuggerDisplay("{" + nameof(Label) + "}")]
   private class FilterComplexInput(IFfmpegFilterComplexLinkLabel label) : IFilterComplexInput {
      public IFfmpegFilterComplexLinkLabel Label { get; } = label;
      public int InputFileIndex => Label.InputFileIndex;

      public StreamTypes StreamTypes => Label.StreamTypes;
   }

   /// <summary>
   /// The context passed to every filter handler: all input stream labels and the data provider for
   /// the current Visit.
   /// </summary>
   protected record Variables(IReadOnlyList<StreamInputLinkLabel> InputLabels, IDataProvider DataProvider);

   /// <summary>
   /// Stands for one ffmpeg input file, and GetLabels stamps that file's index onto each stream. A
   /// null descriptor array is treated as empty.
   /// </summary>
   protected class FileLabelContainer(params StreamDescriptor[]? descriptors) {
      private readonly IReadOnlyList<StreamDescriptor> _Descriptors = descriptors ?? [];

      public IEnumerable<StreamInputLinkLabel> GetLabels(int fileIndex) {
         return _Descriptors.Select(x => new StreamInputLinkLabel(fileIndex, x.Index, x.Types, x.VideoSize));
      }
   }

   /// <summary>
   /// Index is -1 for streams the node generates itself. VideoSize is set only for pure video
   /// streams built from metadata.
   /// </summary>
   protected class StreamDescriptor {
      public StreamDescriptor(INPUT.Lib.Models.Stream stream) {
         Index = stream.Index;
         Types = stream.Types;
         VideoSize = stream.Types is not StreamTypes.Video
                        ? null
                        : new(stream.Width, stream.Height);
      }

      public StreamDescriptor(int index, StreamTypes types) {
         Index = index;
         Types = types;
      }

      public int Index { get; set; }
      public StreamTypes Types { get; }
      public FfmpegSize? VideoSize { get; }
   }
}
