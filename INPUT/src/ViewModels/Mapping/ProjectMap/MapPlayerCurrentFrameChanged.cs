/*
 * Immutable record carrying a single Frame from the framing models.
 */
using INPUT.Lib.Models.Framing;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public record MapPlayerCurrentFrameChanged(Frame Frame);
