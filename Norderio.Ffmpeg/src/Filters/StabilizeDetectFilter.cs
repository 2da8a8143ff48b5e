/*
 * Builds a video-only stabilization detection filter whose shakiness and result file carry the
 * FilterProperty names "shakiness" and "result"; construction requires the result file and
 * defaults shakiness to 10.
 */
namespace Norderio.Ffmpeg.Filters;

public record StabilizeDetectFilter : FilterSpecBase
{
    public override MediaTypes Inputs => inputs;

    public override string Filter => filterName;

    private readonly MediaTypes inputs = MediaTypes.Video;
    private readonly string filterName = dw.apz(5789);

    private readonly int shakiness;
    private readonly FileInfo resultFile;

    [FilterProperty("shakiness")]
    public int Shakiness
    {
        get => shakiness;
        init => shakiness = value;
    }

    [FilterProperty("result")]
    public FileInfo ResultFile
    {
        get => resultFile;
        init => resultFile = value;
    }

    public StabilizeDetectFilter(FileInfo resultFile)
    : this(resultFile, 10)
    {
    }

    /// <summary>
    /// Assigning through the init accessors puts both values in the record's fields, so a
    /// with-expression can later replace either one.
    /// </summary>
    public StabilizeDetectFilter(FileInfo resultFile, int shakiness)
    {
        ResultFile = resultFile;
        Shakiness = shakiness;
    }
}
