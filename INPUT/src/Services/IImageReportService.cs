/*
 * Contract for generating an image report asynchronously, with no inputs or result.
 */
using System.Threading.Tasks;

namespace INPUT.Services;

public interface IImageReportService
{
    Task GenerateImageReport();
}
