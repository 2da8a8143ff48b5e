/*
 * Declares a PDF input node that behaves exactly as PdfFileInputNode while also being marked as an
 * IPdfAttachment; it adds no members of its own.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Lib;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Properties;
using INPUT.Services;

using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes
{
  public class EmbeddedPdfInputNode : PdfFileInputNode, IPdfAttachment
  {
    /// <summary>
    /// Used by Json.NET when deserializing: it starts with an empty file path and pulls every
    /// dependency from the Locator.
    /// </summary>
    [JsonConstructor]
    private EmbeddedPdfInputNode() : this("",
      Locator.GetRequiredService<ILocalizer>(),
      Locator.GetRequiredService<IMessenger>(),
      Locator.GetRequiredService<IPreProcessFileService>(),
      Locator.GetRequiredService<IFileMetadataService>(),
      Locator.GetRequiredService<IPdfService>())
    {
    }

    public EmbeddedPdfInputNode(string filePath, ILocalizer stringLocalizer, IMessenger messenger,
      IPreProcessFileService preProcessFileService, IFileMetadataService fileMetadataService, IPdfService pdfService) :
      base(filePath, stringLocalizer, messenger, preProcessFileService, fileMetadataService, pdfService)
    {
    }
  }
}
