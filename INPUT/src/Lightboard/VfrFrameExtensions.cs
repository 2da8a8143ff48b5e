/*
 * Extension checks on a frame's lit lights; IsValid needs both collections lit within limits,
 * while AnyLightsOn needs either.
 */
using System.Linq;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Lightboard
{
   public static class VfrFrameExtensions
   {
      public static bool IsValid(this VfrFrame frame)
      {

         // A frame is valid only with 1–53 Lights on and 1–2 RevLights on; for example, 54 lit
         // Lights or 3 lit RevLights fails.
         return !(!frame.RevLights.Any(x => x.IsOn)
                  || !frame.Lights.Any(x => x.IsOn)
                  || frame.Lights.Count(x => x.IsOn) >= 54
                  || frame.RevLights.Count(x => x.IsOn) >= 3);
      }
      public static bool AnyLightsOn(this VfrFrame frame)
      {
         return frame.Lights.Any(x => x.IsOn)
                || frame.RevLights.Any(y => y.IsOn);
      }
   }

}
