/*
 * Reads and writes struct values in a Mat's memory by pointer arithmetic, using the data address
 * and per-dimension byte steps captured once in the constructor.
 */
using System.Runtime.InteropServices;
using OpenCvSharp;

namespace INPUT.Imaging;

internal class MatIndexer
{
   private readonly long[] _Steps;
   private readonly long _PointerValue;

   /// <summary>
   /// Byte offset is i0 times row step plus i1 times element step; with steps 300 and 3, element
   /// (2,5) lies 615 bytes past the data start.
   /// </summary>
   public T Get<T>(int i0, int i1) where T : struct => Marshal.PtrToStructure<T>(new IntPtr(_PointerValue + (_Steps[0] * i0) + (_Steps[1] * i1)));

   public void Set<T>(int i0, int i1, T value) where T : struct
   {
      var p = new IntPtr(_PointerValue + (_Steps[0] * i0) + (_Steps[1] * i1));
      Marshal.StructureToPtr(value, p, false);
   }

   public MatIndexer(Mat parent)
   {
      var d = parent.Dims;
      _PointerValue = parent.Data.ToInt64();
      _Steps = new long[d];
      for (var i = 0; i< d; i++)
      {
         _Steps[i] = parent.Step(i);
      }
   }
}
