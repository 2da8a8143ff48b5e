/*
 * Holds an optional auto-save path and shows an auto-save dialog asynchronously.
 */
using System.Threading.Tasks;

namespace INPUT.Services;

public interface IAutoSaveRestoreService
{
    public string? AutoSavePath { get; set; }

    Task AutoSavedDialog();
}
