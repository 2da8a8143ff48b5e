/*
 * Holds an optional OpenCV Mat, hands out clones of it, and releases the held Mat when disposed.
 */
using System.Diagnostics.CodeAnalysis;
using OpenCvSharp;

namespace INPUT.Imaging.LensCorrection;

public class ImageResult(Mat? result) : Lib.Utilities.Disposable
{
    private readonly Mat? _Result = result;

    [MemberNotNullWhen(returnValue: true, nameof(Result))]
    public bool Success => _Result is not null;
    /// <summary>
    /// Each read makes a new clone, so callers must dispose every Mat they get.
    /// </summary>
    public Mat? Result => _Result is not null && !_Result.IsDisposed ? _Result.Clone() : null;

    protected override void Dispose(bool disposing)
    {
        if (!disposing) return;
        if (_Result is not null && !_Result.IsDisposed) _Result.Dispose();
    }
}
