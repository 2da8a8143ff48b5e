/*
 * Handles a spreadsheet file input node. It adds nothing to the base file input node except
 * marking its content type as spreadsheet.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Services.FileMetadata;
using Newtonsoft.Json;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Lib;
namespace INPUT.ViewModels.Nodes;

public class SpreadsheetFileInputNode : FileInputNode
{
    /// <summary>
    /// Used by JSON deserialization: starts with an empty path and resolves every service from
    /// Locator.
    /// </summary>
    [JsonConstructor]
    private SpreadsheetFileInputNode()
        : this(
            "",
            Locator.GetRequiredService<ILocalizer>(),
            Locator.GetRequiredService<IMessenger>(),
            Locator.GetRequiredService<IPreProcessFileService>(),
            Locator.GetRequiredService<IFileMetadataService>()
        ) { }

    public SpreadsheetFileInputNode(
        string filePath,
        ILocalizer stringLocalizer,
        IMessenger messenger,
        IPreProcessFileService preProcessFileService,
        IFileMetadataService fileMetadataService
    )
        : base(filePath, stringLocalizer, messenger, preProcessFileService, fileMetadataService)
    {
        // Set after the base constructor has run, so this value replaces any content type the base
        // assigned.
        ContentType = Lib.NodeData.ContentType.Spreadsheet;
    }
}
