/*
 * Decides whether to show an error marker when a snap-to target falls outside the frames indexed
 * for the selected input. The first value is the input node and the second the SnapToMessage. A
 * stream node is resolved to its parent file node and its stream number, and the file's index
 * supplies that stream's frames, whose first and last entries act as the bounds. The message value
 * is parsed by its type and compared with those bounds: outside gives Visible, any mismatch or
 * unparsable value gives Collapsed, and an empty frame list gives UnsetValue.
 */
using System.Windows;
using INPUT.ViewModels.Nodes;

namespace INPUT.Converters
{
    #region Contextual
    /// <summary>
    /// Displays an error if 'snap to' value is outside of valid reference bounds.
    /// </summary>
    public class SnapToErrorVisibilityConverter : MarkupMultiValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts the 'snap to' value to visibility.
        /// </summary>
        /// <param name="values">Arguments in respective incremental order.</param>
        /// <returns>A <see cref="Visibility"/> enumerated value.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array also lands here, since the null-conditional length is then not equal to
            // 2.
            if (values?.Length != 2)
            {
                return Visibility.Collapsed;
            }

            var value = values[0] as BaseInputNode;
            if (values[1] is INPUT.Messages.SnapToMessage message)
            {
                // A stream node checks its own stream; a file node checks stream 0.
                int streamIdx = value is StreamInputNode streamNode ? streamNode.Stream.Index : 0;
                // Node types other than file and stream nodes resolve to null and end as Collapsed
                // below.
                var node = value as FileInputNode ?? (value as StreamInputNode)?.FileNode;

                var index = node?.Index;
                if (index is null)
                {
                    return Visibility.Collapsed;
                }

                // Stream frames are expected to be bound by key frames so these are good min/max reference points
                var frames = index.GetAllStreamFrames(streamIdx).ToList();
                var firstFrame = frames.FirstOrDefault();
                var lastFrame = frames.LastOrDefault();

                // An empty frame list leaves both bounds null, so the binding gets UnsetValue
                // rather than a visibility.
                if (firstFrame is null || lastFrame is null)
                {
                    return DependencyProperty.UnsetValue;
                }

                switch (message.MessageType)
                {
                    case INPUT.Messages.SnapToMessageType.BytePosition:
                        {
                            if (long.TryParse(message.Value, out long position))
                            {
                                // For frames spanning bytes 100 to 5000, a value of 50 or 6000
                                // shows the error and 100 does not, since the bounds are
                                // inclusive.
                                return position > lastFrame.BytePosition || position < firstFrame.BytePosition
                                    ? Visibility.Visible
                                    : Visibility.Collapsed;
                            }
                        }
                        break;

                    case INPUT.Messages.SnapToMessageType.DateTime:
                        {
                            if (DateTime.TryParse(message.Value, out DateTime dateTime))
                            {
                                DateTime? maxWallClock = lastFrame.Timestamp;
                                DateTime? minWallClock = firstFrame.Timestamp;

                                // A frame without a timestamp disables that side of the check, so
                                // with neither timestamp set the error never shows.
                                return (maxWallClock is not null && dateTime > maxWallClock)
                                    || (minWallClock is not null && dateTime < minWallClock)
                                        ? Visibility.Visible
                                        : Visibility.Collapsed;
                            }
                        }
                        break;

                    case INPUT.Messages.SnapToMessageType.TimeSpan:
                        {
                            if (TimeSpan.TryParse(message.Value, out TimeSpan timeSpan))
                            {
                                // Only the time of day is compared, so the dates of the first and
                                // last frames play no part.
                                TimeSpan? maxTimeOfDay = lastFrame.Timestamp?.TimeOfDay;
                                TimeSpan? minTimeOfDay = firstFrame.Timestamp?.TimeOfDay;

                                return (maxTimeOfDay is not null && timeSpan > maxTimeOfDay)
                                    || (minTimeOfDay is not null && timeSpan < minTimeOfDay)
                                        ? Visibility.Visible
                                        : Visibility.Collapsed;
                            }
                        }
                        break;

                    case INPUT.Messages.SnapToMessageType.Frame:
                        {
                            if (int.TryParse(message.Value, out int frame))
                            {
                                return frame > lastFrame.Index || frame < firstFrame.Index
                                    ? Visibility.Visible
                                    : Visibility.Collapsed;
                            }
                        }
                        break;

                    // Any other message type, such as FrameType, never shows the error.
                    default:
                        return Visibility.Collapsed;
                }
            }

            // Reached when the second value is not a SnapToMessage or when the message value
            // failed to parse.
            return Visibility.Collapsed;
        }

        #endregion Methods
    }

    #endregion Contextual
}
