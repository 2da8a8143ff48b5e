/*
 * Sets the frame-sync mode from a VideoSyncOption's GetValue text under -fps_mode. AsArchived
 * builds a new argument with the same option under -vsync, through the private protected
 * constructor that accepts any switch.
 */
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Arguments
{
    [UniqueOption]
    public class VideoSyncArgument : SimpleSwitchArgument
    {
        private protected VideoSyncArgument(string @switch, VideoSyncOption option) 
            : base(@switch, option.GetValue()) { }

        public VideoSyncArgument(VideoSyncOption option)
            : this("-fps_mode", option)
        {
            FpsMode = option;
        }

        public VideoSyncOption FpsMode { get; }

        public VideoSyncArgument AsArchived() => new("-vsync", FpsMode);
    }
}
