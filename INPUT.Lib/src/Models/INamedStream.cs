/*
 * Pairs a stream with its name and its recording name.
 */
namespace INPUT.Lib.Models;

public interface INamedStream
{
    Models.Stream Stream { get; }
    string Name { get; }
    string RecordingName { get; }
}
