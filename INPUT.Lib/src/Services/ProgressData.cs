/*
 * PercentComplete is current times 100 over maximum, truncated to int, or null when either value
 * is unset; 30 of 120 gives 25.
 */
namespace INPUT.Lib.Services;

public class ProgressData
{
    public int? PercentComplete
        => this.ProgressMaximum is not null && this.CurrentProgress is not null
            ? (int?)((this.CurrentProgress * 100) / this.ProgressMaximum)
            : default;
    
    public double? ProgressMaximum { get; set; }
    public double? CurrentProgress { get; set; }
}
