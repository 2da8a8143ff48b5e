using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Lightboard;

/// <summary>
/// <see cref="LightboardModel"/> calculations up to (including) a given frame number provided to
/// calculate <see cref="LightboardModel.Calculate(int, double, System.Windows.Media.MediaPlayer)"/>.
/// </summary>
public record LightboardCalculation
{
    /// <summary>
    /// One revolution is this many LED steps, so a revolution difference is multiplied by it in
    /// SampledDuration.
    /// </summary>
    private const int NumberOfLeds = 54;

    /// <summary>
    /// Time, in milliseconds, between each lightboard frame which is used to perform the calculations.
    /// </summary>
    public double TimeSettingInMs { get; init; }

    /// <summary>
    /// CaptureVideoFrameNumber (to round down to the previous revolution) passed to CalculateNextRevolution.
    /// </summary>
    public int FrameNumber { get; init; }

    #region Primary calculations

    /// <summary>
    /// The first revolution in which the light was
    /// </summary>
    public int FirstRev { get; set; }

    public int FirstLed { get; set; }

    public int LastRev { get; set; }
    public int LastLed { get; set; }

    public List<VfrLight> RevLightsOn { get; } = [];

    public List<VfrLight> LedsOn { get; } = [];

    public int FirstToFirstRevDiff { get; set; }
    public int FirstToFirstNumLeds { get; set; }
    public int LastToFirstRevDiff { get; set; }

    public int UnsampledLeds { get; set; }

    /// <summary>
    /// Counts lit steps inclusively from FirstLed to LastLed, times the step length; a negative
    /// revolution difference is counted as one revolution. Example: FirstRev 2, FirstLed 10,
    /// LastRev 3, LastLed 5 gives 5+1+54-10 = 50 steps, so 50 ms at 1 ms. Returns -1 whenever
    /// IsValid is false.
    /// </summary>
    public double SampledDuration =>
        IsValid ?
            (LastLed + 1 + NumberOfLeds * (LastRev - FirstRev >= 0 ? LastRev - FirstRev : 1) - FirstLed) * TimeSettingInMs
            :
            -1; // Indicates error

    public double UnsampledDuration { get; set; }

    public IReadOnlyList<int> IntervalCalculations { get; set; } = [];

    public double TimeToNextFrame { get; set; }
    public bool IsValid { get; set; }

    public double TimeToTwoFramesLater { get; set; }

    #endregion

    #region Calculated properties

    /// <summary>
    /// <see cref="TimeToNextFrame"/> rounded into an integer.
    /// </summary>
    public int NextFrameInterval => (int)Math.Round(TimeToNextFrame / TimeSettingInMs);

    /// <summary>
    /// <see cref="TimeToTwoFramesLater"/> rounded into an integer.
    /// </summary>
    public int TwoFrameInterval => (int)Math.Round(TimeToTwoFramesLater / TimeSettingInMs);

    #endregion
}
