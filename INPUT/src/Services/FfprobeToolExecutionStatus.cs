/*
 * Outcome of running ffprobe; None is the default zero value.
 */
namespace INPUT.Services {
    using INPUT.Utilities;
    
    
    public enum FfprobeToolExecutionStatus {
        
        None,
        
        Cancelled,
        
        Fail,
        
        Success,
    }
}
