/*
 * Orders Version values by Version.CompareTo, for picking the newest settings folder.
 */
namespace INPUT.Properties {

	internal class VersionComparison : global::System.Collections.Generic.IComparer<global::System.Version> {
		public int Compare(global::System.Version left, global::System.Version right) {
			return left.CompareTo(right);
		}
	}
}
