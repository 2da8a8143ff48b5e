/*
 * Immutable record carrying one WPF Rect viewport, with value-based equality.
 */
using System.Windows;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public record ApplyCameraViewportMessage(Rect Viewport);
