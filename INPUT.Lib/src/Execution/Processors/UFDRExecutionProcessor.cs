/*
 * Packages the standard processor's results as a zipped report. OutputToScratchDisk makes every
 * job write to temp paths. After a successful run, Execute builds a fresh temp tree with
 * Files/Images and Files/Video. It renames each produced file after its single input and copies it
 * into the matching folder with location and date metadata. Then it writes report.xml beside Files
 * and zips the whole tree to the node's output path.
 */
using Norderio.Ffmpeg.Extensions;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.HighPerformance.Enumerables;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Cellebrite;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using File = System.IO.File;
using SourceExtractions = INPUT.Lib.Cellebrite.SourceExtractions;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using XmlSerializerNamespaces = System.Xml.Serialization.XmlSerializerNamespaces;

namespace INPUT.Lib.Execution.Processors
{
    public class UFDRExecutionProcessor : StandardExecutionProcessor
    {
        /// <summary>
        /// Holds the node under its derived type so its output path stays reachable without
        /// casting.
        /// </summary>
        private CellebriteUfdrOutputNodeData _ufdrNodeData;
        private const string ImageDirName = "Images";
        private const string VideoDirName = "Video";
        private const string FilesDirName = "Files";

        public UFDRExecutionProcessor(CellebriteUfdrOutputNodeData node, IEnumerable<ExecutionGraph> graphs, ITempFileManager tempFileManager,
            IServiceProvider serviceProvider, ILogger<UFDRExecutionProcessor> logger) : base(graphs, node, tempFileManager, serviceProvider, logger)
        {
            _ufdrNodeData = node;
        }
        /// <summary>
        /// Sends every job's output to scratch space, since only the final archive belongs at the
        /// user's path.
        /// </summary>
        protected override bool OutputToScratchDisk => true;
        public override async Task<ExecutionResult> Execute(ExecutionSettings settings, IProgress<int> progress)
        {
            var executionResult = await base.Execute(settings, progress).ConfigureAwait(false);
            // Packaging happens only when all jobs succeeded; a failed result is returned
            // untouched.
            if (executionResult.IsSuccess)
            {
                var fileSystems =  CreateOutputFileStructure();

                // Single finds each folder by name anywhere below the new root. It works because
                // the tree is freshly created and holds one folder of each name.
                var filesFile = fileSystems.GetDirectories("*", SearchOption.AllDirectories).Single(x => x.Name == FilesDirName);
                var imagesFile = fileSystems.GetDirectories("*", SearchOption.AllDirectories).Single(x => x.Name == ImageDirName);
                var videoFile = fileSystems.GetDirectories("*", SearchOption.AllDirectories).Single(x => x.Name == VideoDirName);

                var project = new Project("From iNPUT-ACE", "IA", _ufdrNodeData.OutputPath);
                foreach (var executionGraph in ExecutionGraphs)
                {
                    // Walks every cloned graph, including fallback candidates, and each graph must
                    // end in exactly one output node.
                    var outputNodeData = executionGraph.GetLeafItems().OfType<IOutputNodeData>().Single();
                    var rootNode = executionGraph.GetRootItems().OfType<IInputNodeData>().ToArray();

                    IInputNodeData inputNode = null;
                    // An input node is taken only from a graph with at most one root input. With
                    // several roots it stays null, and no input metadata is attached.
                    if (rootNode.Length <= 1)
                    {
                        inputNode = rootNode.Single();
                    }

                    var directoryInfo = new DirectoryInfo(Path.GetDirectoryName(outputNodeData.OutputPath));
                    // A graph whose output directory holds no file is skipped, and a directory
                    // holding more than one file makes SingleOrDefault throw.
                    var originalOutputFile = directoryInfo.GetFiles().SingleOrDefault();
                    if (originalOutputFile is not null)
                    {
                        // Names the file after the input with the produced extension. For example,
                        // input "cam1.avi" with output "x.mp4" becomes "cam1.mp4".
                        var newOutPut = Path.Combine(originalOutputFile.Directory?.FullName,
                            Path.GetFileNameWithoutExtension(inputNode?.Name) + originalOutputFile.Extension);
                        File.Move(originalOutputFile.FullName, newOutPut);
                        originalOutputFile = new FileInfo(newOutPut);
                        UFDRData data;
                        if (inputNode is BaseInputNodeData baseInputNode)
                        {
                            var location = baseInputNode.NodeMetadata.GetLocationLatLong();
                            var fileDateTime = baseInputNode.NodeMetadata.GetFileDateTime();
                            data = new UFDRData(originalOutputFile,
                                location is not null ? new GPSData(location) : null,
                                fileDateTime.HasValue ? new DateTimeOffset(fileDateTime.Value) : null);
                        }
                        else
                        {
                            data = new UFDRData(originalOutputFile, null, null);
                        }

                        var ufdrData = data;
                        // Anything not classed as an image goes to the Video folder.
                        var outputPath = Path.Combine(ufdrData.FileType == UfdrFileType.Image
                            ? imagesFile.FullName
                            : videoFile.FullName, originalOutputFile.Name);
                        // Avoids overwriting when two inputs share a base name.
                        outputPath = PathHelper.GetUniqueFileName(outputPath);
                        File.Copy(originalOutputFile.FullName, outputPath);
                        var outputFileInfo = new FileInfo(outputPath);
                        ufdrData.UpdateOutputFile(outputFileInfo);
                        // The index is the current list count, so entries are numbered from zero
                        // in the order the graphs are processed.
                        project.TaggedFiles.Files.Add(new Cellebrite.File(ufdrData, project.TaggedFiles.Files.Count, project.Name,
                            outputPath));

                        
                    }

                }

                project.NodeCount = project.TaggedFiles.Files.Count;
                project.ExtractionType = "Legacy";

                
                
                // Default extraction details are added only when the project has none.
                project.SourceExtractions ??= new SourceExtractions()
                {
                    ExtractionInfo = new ExtractionInfo()
                    {
                        Id = "0",
                        Name = "Legacy",
                        IsCustomName = "False",
                        Type = "Legacy",
                        DeviceName = string.Empty,
                        FullName = string.Empty,
                        Index = "0",
                        IsPartialData = "False"
                    }
                };
                var xmlSerializer = new XmlSerializer(typeof(Project));
                var outPath = Path.Combine(filesFile.Parent.FullName, "report.xml");
                var ns = new XmlSerializerNamespaces();
                // Registers the report namespace as the default, so elements carry no prefix.
                ns.Add("", "http://pa.cellebrite.com/report/2.0");
                using (var writer = new StreamWriter(outPath))
                {
                    xmlSerializer.Serialize(writer, project, ns);
                }
                
                // File.Create truncates an existing archive at the output path.
                using var f = File.Create(_ufdrNodeData.OutputPath);
                using var zip = new ZipArchive(f, ZipArchiveMode.Create);
                // Files are added sorted by full path, so entry order in the archive does not
                // depend on file-system enumeration order.
                foreach (var file in Directory.EnumerateFiles(filesFile.Parent.FullName, "*",
                             SearchOption.AllDirectories).OrderBy(x => x))
                {
                    // Strips the root folder and its separator, so "<root>/Files/Images/a.bmp"
                    // becomes the entry "Files/Images/a.bmp".
                    var path = file.Substring(filesFile.Parent.FullName.Length + 1);
                    zip.CreateEntryFromFile(file, path);
                }
            }
            return executionResult;
        }

        public override bool WouldOverwriteExistingFile()
        {
            // Checks only the final archive path, because job outputs go to scratch space.
            return File.Exists(_ufdrNodeData.OutputPath);
        }

        private DirectoryInfo CreateOutputFileStructure()
        {
            // Uses a new random folder under temp, so separate runs never mix their files.
            var fileSystem = new DirectoryInfo(TempFileManager.GetTempDirectory()).NewRandomDirectory();
            var filesDir = fileSystem.CreateSubdirectory(FilesDirName);
            filesDir.CreateSubdirectory(ImageDirName);
            filesDir.CreateSubdirectory(VideoDirName);
            return fileSystem;
        }
    }
}
