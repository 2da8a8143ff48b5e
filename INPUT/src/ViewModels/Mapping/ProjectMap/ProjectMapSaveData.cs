/*
 * Holds a project map's save state: its camera records and map scale, both set once in the
 * constructor and read-only afterward.
 */
using System;
using System.Collections.Generic;

namespace INPUT.ViewModels.Mapping.ProjectMap
{
    public class ProjectMapSaveData
    {
        public ProjectMapSaveData(IReadOnlyList<CameraSaveData> cameras, double mapScale)
        {
            // A null list throws ArgumentNullException, but an empty list is accepted.
            Cameras = cameras ?? throw new ArgumentNullException(nameof(cameras));
            MapScale = mapScale;
        }

        public IReadOnlyList<CameraSaveData> Cameras { get; }
        public double MapScale { get; }
    }
}
