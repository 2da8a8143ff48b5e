using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.Services;
using INPUT.Properties;
using INPUT.ViewModels.VfrLightboard;
using Microsoft.Extensions.Logging;

namespace INPUT.Lightboard;

/// <summary>
/// Implements frame calculations for the lightboard.
/// </summary>
public class LightboardCalculator : ILightboardCalculator
{
    private readonly ITaskRunner _TaskRunner;
    private readonly IDialogService _DialogService;
    private readonly ILocalizer _StringLocalizer;
    private readonly ILogger<LightboardCalculator> _Logger;

    /// <summary>
    /// Sentinel for a value that could not be worked out; real indexes and times are zero or above.
    /// </summary>
    public const int InvalidValue = -1;

    public LightboardCalculator(ITaskRunner taskRunner, IDialogService dialogService, ILocalizer localizer, ILogger<LightboardCalculator> logger)
    {
        _TaskRunner = taskRunner
            ?? throw new ArgumentNullException(nameof(taskRunner));

        _DialogService = dialogService
            ?? throw new ArgumentNullException(nameof(dialogService));

        _StringLocalizer = localizer
            ?? throw new ArgumentNullException(nameof(localizer));

        _Logger = logger
            ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Calculates the lightboard data for a frame collection.
    /// </summary>
    /// <param name="frames">Frame collection to calculate data from.</param>
    /// <param name="rollingShutterDirection">Rolling shutter direction.</param>
    /// <returns>Returns a <see cref="Task"/> that calculates lightboard data.</returns>
    public async Task<List<LightboardCalculation>> CalculateLightboardData(VfrFrameCollection frames, RollingShutterBehavior rollingShutterDirection = RollingShutterBehavior.Automatic)
    {
        _Logger.LogInformation("Calculating lightboard values for {frameCount} frames", frames.Count());

        // Checked before the background task starts, so this exception goes to the caller instead
        // of the dialog path.
        if (!frames.IntervalLights.Any(x => x.IsOn))
            throw new InvalidOperationException("There are no frames to calculate");

        // Everything inside runs on the task runner and any exception is caught here, including a
        // failed lookup for the last light when no on-light has a board position.
        return await _TaskRunner.RunAsync(() =>
        {
            try
            {
                var calculations = new List<LightboardCalculation>();

                // trim down on the frames from left and right for calculations
                // these we don't want to calc
                var frameQueue = frames
                    .OrderBy(x => x.Index)
                    .SkipWhile(y => !y.IsValid)
                    .Reverse()
                    .SkipWhile(y => !y.IsValid)
                    .Reverse()
                    .ToList();

                // get the time for when to turn off by
                // grabbing the last light that is on and has a position on the board
                var lastLight = frames.IntervalLights.Last(l => l.IsOn && !(frames.Lightboard.GetPosition(l.Kind, l.Index) is null or { X: 0, Y: 0 }));
                // For V1 the light index is the time in ms; for V2 only indexes 1 to 4 map (1 to
                // 0.25, 4 to 2 ms) and any other index throws, which ends up as the error dialog
                // and an empty result.
                var timeInMs = IntervalIndexToMs(lastLight.Index, frames.BoardVersion);

                // make a configuration that contains this info
                var lightboardConfig = new LightboardConfig(timeInMs);

                // calculate the lightboard data
                var result = Calculate(frameQueue, lightboardConfig, rollingShutterDirection);

                // for now legacy we need to write these to the frames for now
                frames.RollingShutterBehavior = result.ShutterBehavior;

                // get the results for the calculations
                var calculatedFrames = result.Calculations.ToDictionary(x => x.FrameNumber - 1);

                // assemble the frame back to the INPUT view model frame
                foreach (var frame in frameQueue)
                {
                    // Calculation frame numbers are index + 1, so the dictionary is keyed back by
                    // index; every trimmed frame has one entry, because CalculateFrames emits
                    // exactly one calculation per frame in the same list.
                    var providedFrame = calculatedFrames[frame.Index];
                    // Each frame's calculation receives the list of frames already assembled
                    // before it, so the loop must keep index order and add only after calling
                    // Calculate.
                    providedFrame.Calculate(frame, result.ShutterBehavior, calculations, timeInMs);
                    calculations.Add(providedFrame);
                }

                _Logger.LogInformation("Calculated {count} of {total} frames", calculations.Count, frames.Count());

                return calculations;
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error trying to calculate lightboard data");

                // Show Error
                _DialogService.ShowMessageAsync(
                    "Lightboard Calculation Error",
                    string.Format(CultureInfo.InvariantCulture, _StringLocalizer.GetString(LocalizationKey.VfrLightboard_ConsecutiveInvalidFrames_Text), _StringLocalizer.GetString(LocalizationKey.VfrLightboard_InvalidFrames_Text)));

                // Failure is reported as an empty list, not an exception, so callers must treat an
                // empty result as an error that the user has already been shown.
                return [];
            }
        });
    }

    /// <summary>
    /// Calculates lightboard data.
    /// </summary>
    /// <param name="framesToCalculate">Frames to calculate.</param>
    /// <param name="config">Lightboard config.</param>
    /// <param name="rollingShutterDirection">Direction.</param>
    /// <returns>LightboardResult.</returns>
    public LightboardResult Calculate(ICollection<VfrFrame> framesToCalculate, LightboardConfig config, RollingShutterBehavior rollingShutterDirection = RollingShutterBehavior.Automatic)
    {
        _Logger.LogInformation("Calculating {count} lightboard frames", framesToCalculate.Count);

        // we need to calculate something so we can angle the border colors and thickness
        var calculations = CalculateFrames(framesToCalculate, config);

        // we don't know the best option yet so we need to figure it out
        // we try to derive it from the rolling shutter direction of each frame
        // we give you the option to specify the direction as well to go against the calc to get the opposite
        var behavior = CalculateDominantDirection(framesToCalculate, rollingShutterDirection);

        return new LightboardResult(calculations, behavior);
    }

    /// <summary>
    /// Calculates the dominant direction using the rolling shutter direction of the frames.
    /// </summary>
    /// <param name="framesToCalculate">Frames to calculate.</param>
    /// <param name="rollingShutterDirection">Rolling shutter direction.</param>
    /// <returns>Behavior.</returns>
    public RollingShutterBehavior CalculateDominantDirection(ICollection<VfrFrame> framesToCalculate, RollingShutterBehavior rollingShutterDirection)
    {
        // Starts as Automatic but every path overwrites it, so this value is never returned.
        var result = RollingShutterBehavior.Automatic;
        var index = 0;

        switch (rollingShutterDirection)
        {
            case RollingShutterBehavior.Automatic:
                {
                    // Frames whose direction is neither TopDown nor BottomUp are counted in
                    // neither group but still count toward the logged total.
                    var directionGroups = framesToCalculate.ToLookup(x => x.RollingShutterDirection);
                    var topDownFrames = directionGroups[RollingShutterBehavior.TopDown].Count();
                    var bottomUpFrames = directionGroups[RollingShutterBehavior.BottomUp].Count();

                    if (topDownFrames == bottomUpFrames)
                    {
                        _Logger.LogInformation("Rolling shutter direction frame counts are equal");
                    }

                    // the more frames the better the odds that this behavior is correct
                    if (topDownFrames >= bottomUpFrames)
                    {
                        result = RollingShutterBehavior.TopDown;
                        index = topDownFrames;
                    }
                    else
                    {
                        result = RollingShutterBehavior.BottomUp;
                        index = bottomUpFrames;
                    }

                    _Logger.LogInformation("Calculated Lightboard Rolling Shutter Direction: {behavior} with {count} of {total} frames", result, index, framesToCalculate.Count);
                    break;
                }

            // Any explicit direction overrides the per-frame vote without checking it against the
            // frames.
            default:
                _Logger.LogInformation("Using predetermined Lightboard Rolling Shutter Direction: {behavior}", rollingShutterDirection);
                result = rollingShutterDirection;
                break;
        }

        return result;
    }

    /// <summary>
    /// Calculates the lightboard calculations for the given frame collection.
    /// </summary>
    /// <param name="framesToCalculate"><see cref="VfrFrameCollection"/>.</param>
    /// <param name="config">Client configuration.</param>
    /// <returns><see cref="List{Calculation}"/>.</returns>
    /// <exception cref="ArgumentException">Thrown if the collection contains consecutive invalid frames.</exception>
    public static List<LightboardCalculation> CalculateFrames(ICollection<VfrFrame> framesToCalculate, LightboardConfig config)
    {
        var calculationResults = new List<LightboardCalculation>();

        foreach (var frame in framesToCalculate)
        {
            var validFrame = frame.IsValid;

            // Two invalid frames in a row abort the whole run; the exception reaches the catch in
            // CalculateLightboardData, which logs it, shows the consecutive-invalid-frames message
            // and returns an empty list.
            if (!validFrame && calculationResults.Count != 0 && !calculationResults[^1].IsValid)
            {
                // we don't allow two invalid frames in a row
                throw new ArgumentException("Provided collection consists of an invalid sequence");
            }

            var calculation = new LightboardCalculation()
            {
                FrameNumber = frame.Index + 1,
                IsValid = validFrame,
                TimeSettingInMs = config.TimeInterval,
            };

            // Lights are sorted by index so each calculation sees its on-lights in board order
            // regardless of input order.
            calculation.LedsOn.AddRange(frame.Lights.Where(x => x.IsOn).OrderBy(x => x.Index));
            calculation.RevLightsOn.AddRange(frame.RevLights.Where(x => x.IsOn).OrderBy(x => x.Index));

            calculationResults.Add(calculation);

            // The per-frame direction is written back onto the frame here, and
            // CalculateDominantDirection reads it, so CalculateFrames must run first in Calculate.
            frame.RollingShutterDirection = calculation.CalculateRollingShutterDirectionForFrame();
        }

        return calculationResults;
    }

    /// <summary>
    /// Converts a light index to a millisecond (ms) value for capture.
    /// </summary>
    /// <param name="index">Index of the light.</param>
    /// <param name="boardVersion">Board version being used to capture.</param>
    /// <returns>Millisecond time.</returns>
    /// <exception cref="InvalidOperationException">Thrown when a version in the provided config is not accounted for.</exception>
    public static double IntervalIndexToMs(int index, LightboardVersion boardVersion)
    {
        // Board versions other than V1 and V2 are rejected rather than given a default time.
        return boardVersion switch
        {
            LightboardVersion.V1 => index,

            LightboardVersion.V2 => index switch
            {
                1 => .25,
                2 => 0.5,
                3 => 1,
                4 => 2,
                _ => throw new InvalidOperationException()
            },
            _ => throw new InvalidOperationException()
        };
    }
}
