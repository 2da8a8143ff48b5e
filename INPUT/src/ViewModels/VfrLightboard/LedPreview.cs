/*
 * Bundles cloned OpenCV matrices with key points and frees the matrices once on disposal.
 */
namespace INPUT.ViewModels.VfrLightboard
{
	using OpenCvSharp;

	/// <summary>
	/// LED緑/白検出プレビューの結果を表す。
	/// </summary>
	public sealed class LedPreview : INPUT.Lib.Utilities.Disposable
	{
		public LedPreview(Mat minimum, Mat maximum, KeyPoint[] keyPoints, Mat descriptors)
		{
			// Clones let the caller dispose its own inputs, since this object owns and disposes
			// these copies.
			Minimum = minimum.Clone();
			Maximum = maximum.Clone();
			// The array is stored as given, without a copy.
			KeyPoints = keyPoints;
			Descriptors = descriptors.Clone();
		}

		/// <summary>
		/// R&lt;10
		/// </summary>
		public Mat Minimum { get; }

		/// <summary>
		/// R&gt;200
		/// </summary>
		public Mat Maximum { get; }

		/// <summary>
		/// 赤点の位置
		/// </summary>
		public KeyPoint[] KeyPoints { get; }

		/// <summary>
		/// 赤点の特徴量
		/// </summary>
		public Mat Descriptors { get; }

		private bool _Disposed;

		protected override void Dispose(bool disposing)
		{
			// Makes repeated Dispose calls do nothing.
			if (_Disposed) return;
			_Disposed = true;

			if (disposing)
			{
				Minimum.Dispose();
				Maximum.Dispose();
				Descriptors.Dispose();
			}
		}
	}
}
