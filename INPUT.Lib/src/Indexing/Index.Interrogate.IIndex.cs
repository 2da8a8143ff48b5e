namespace INPUT.Lib.Indexing;

partial class Index : IIndexKeyFrame
{
}
