/*
 * A file input node that also implements IPdfAttachment and adds no behaviour of its own to
 * FileInputNode. Its private JSON constructor lets Json.NET rebuild it with an empty path and
 * services taken from Lib.Locator.
 */
using INPUT.Lib.Services.FileMetadata;
using INPUT.Properties;
using Newtonsoft.Json;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Services;

namespace INPUT.ViewModels.Nodes
{
    public class EmbeddedFileInputNode : FileInputNode, IPdfAttachment
    {
        /// <summary>
        /// Json.NET can use this private constructor because of the attribute, and it applies the
        /// saved properties after the constructor runs.
        /// </summary>
        [JsonConstructor]
        private EmbeddedFileInputNode() : this("", Lib.Locator.GetRequiredService<ILocalizer>(),
            Lib.Locator.GetRequiredService<IMessenger>(),
            Lib.Locator.GetRequiredService<IPreProcessFileService>(),
            Lib.Locator.GetRequiredService<IFileMetadataService>())
        {
        }

        public EmbeddedFileInputNode(string filePath, ILocalizer stringLocalizer, IMessenger messenger, IPreProcessFileService preProcessFileService, IFileMetadataService fileMetadataService) :
            base(filePath, stringLocalizer, messenger, preProcessFileService, fileMetadataService)
        {
        }
    }
}
