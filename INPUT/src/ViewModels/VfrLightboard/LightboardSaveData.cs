/*
 * Holds the lightboard state the project service serialises: grid locations, frames, interval
 * lights, crop region, optional subclip and the video paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using INPUT.Lib.Models;
using Newtonsoft.Json;

namespace INPUT.ViewModels.VfrLightboard
{
    public class LightboardSaveData
    {
        public LightboardGrid LightLocations { get; }
        /// <summary>
        /// Settable because loading redirects it to an extracted temp copy of the video.
        /// </summary>
        public string FilePath { get; set; }
        public Rect CropRegion { get; }
        public List<VfrFrame> Frames { get; }
        public List<VfrLight> IntervalLights { get; }
        public Subclip? Subclip { get; }
        public string OriginalFilePath { get; set; }

        /// <summary>
        /// Newtonsoft uses this constructor when loading. A null grid, frames, path or interval
        /// lights throws ArgumentNullException.
        /// </summary>
        [JsonConstructor]
        public LightboardSaveData(LightboardGrid lightLocations, IEnumerable<VfrFrame> frames, string filePath, Rect cropRegion, List<VfrLight> intervalLights, Subclip? subclip = null, string? originalFilePath = null)
        {
            LightLocations = lightLocations ?? throw new ArgumentNullException(nameof(lightLocations));
            Frames = frames?.ToList() ?? throw new ArgumentNullException(nameof(frames));
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            IntervalLights = intervalLights ?? throw new ArgumentNullException(nameof(intervalLights));
            CropRegion = cropRegion;
            Subclip = subclip;
            // When no original path is given, both paths start out equal.
            OriginalFilePath = originalFilePath ?? filePath;
        }
    }
}
