/*
 * Builds a court package from a project by copying the project, rewriting its file, marker and
 * eForm paths to relative places in a package layout, and saving it to a fresh temp folder. It
 * then either copies every queued file into a destination directory or streams them into one zip
 * archive. BuildCourtProjectStructure collects source-to-destination pairs in a PathCopier, which
 * keeps destination names unique and returns the same destination for a repeated source.
 * CreateCourtProject builds that list first and then chooses the writer by extract type, so the
 * list must be complete before any writing starts.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.IO.Compression;
using System.IO.Pipelines;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using INPUT.Projects;
using INPUT.ViewModels;
using INPUT.ViewModels.CourtProject;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;

namespace INPUT.Services.CourtPackage;

public class SingleFileArchivePackager(ITempFileManager tempFileManager, IProjectManager projectManager, IBundledApplicationProvider bundledProvider, ILogger<SingleFileArchivePackager> logger, ISerializer serializer, IFileList fileList) : IPackagerService
{
    /// <summary>
    /// Each dependency is checked at construction, so a null argument throws ArgumentNullException
    /// before any packaging can run.
    /// </summary>
    private readonly ITempFileManager _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
    private readonly IProjectManager _ProjectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
    private readonly IBundledApplicationProvider _BundledProvider = bundledProvider ?? throw new ArgumentNullException(nameof(bundledProvider));
    private readonly ILogger<SingleFileArchivePackager> _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    private readonly ISerializer _Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
    private readonly IFileList _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));

    // returns a temp directory and the source files with their relative paths in the project structure
    private async Task<(DirectoryInfo Directory, IEnumerable<CourtCopy> Files)> BuildCourtProjectStructure(ProjectViewModel project, CountProjectSelection selectType, CancellationToken token)
    {
        // One copier per build; the local functions CopyNode and CopyEForms add to it, and its
        // pairs become the result.
        PathCopier paths = new();

        ProjectViewModel SelectedItemsProject;
        // A non-default selection builds a project from the file list's selected nodes, while the
        // default deep-copies the whole project through a serialize and deserialize round trip so
        // the path rewrites below act on a copy.
        if (selectType != default)
        {
            SelectedItemsProject = project.ToSelectedItemsProject(_FileList.GetSelectedNodes(), _Serializer);
        }
        else
        {
            // Deserialize the project to create a deep copy
            SelectedItemsProject = _Serializer.Deserialize<ProjectViewModel>(_Serializer.Serialize(project)) ?? throw new InvalidOperationException("Failed to deserialize project for court package creation.");
        }

        string DefaultProjectName = "Court_Project";

        // Format builder executables are queued under "FormatBuilder" only when that directory
        // exists; otherwise they are skipped without error.
        if (Directory.Exists(INPUT.Lib.Services.PathManager.FormatBuilderDirectoryPath))
            // include format builder executables
            new DirectoryInfo(INPUT.Lib.Services.PathManager.FormatBuilderDirectoryPath).EnumerateFiles("*.exe").ForEach(file => paths.Copy(file.FullName, "FormatBuilder"));


        if (SelectedItemsProject.FileGroups != null)
            SelectedItemsProject.FileGroups.ForEach(x => CopyNode(x));

        // Cancellation is checked after the node walk and before anything is saved; later steps
        // rely on the token passed to the writers.
        token.ThrowIfCancellationRequested();

        // save formatted project file in case of updates
        string ProjectFileName;
        // The original file name is kept only when the path is set and the file exists on disk;
        // otherwise the name is "Court_Project" with no extension added.
        if (SelectedItemsProject.ProjectFilePath is not null && File.Exists(SelectedItemsProject.ProjectFilePath))
            ProjectFileName = Path.GetFileName(SelectedItemsProject.ProjectFilePath);
        else
            ProjectFileName = DefaultProjectName;

        DirectoryInfo sourceTemp = new DirectoryInfo(_TempFileManager.GetTempDirectory()).NewRandomDirectory();
        // The project file path is redirected into a fresh temp folder before being saved and
        // queued, so the original project file stays as it is and the package entry is taken from
        // that temp location.
        SelectedItemsProject.ProjectFilePath = Path.Combine(sourceTemp.FullName, ProjectFileName);

        // The project is saved at the temp path first, because that saved file is what gets queued
        // below; a failed save throws before anything is written to the destination.
        var saveStatus = await _ProjectManager.SaveCourtProjectAsync(SelectedItemsProject, SelectedItemsProject.ProjectFilePath).ConfigureAwait(false);
        if (!saveStatus)
            throw new InvalidOperationException("Failed to save court project");

        // bundle the viewer application, named after the project
        var viewerExe = _BundledProvider.GetApplication(); 
        // The viewer is queued at the package root under the project name, so a project named
        // "Case1" gives "Case1.exe".
        paths.Copy(viewerExe.FullName, filename: $"{SelectedItemsProject.Name}.exe");

        paths.Copy(SelectedItemsProject.ProjectFilePath);

        return (sourceTemp, paths.GetCopies);

        void CopyNode(BaseInputNode node, string groupName = "")
        {
            // A group with children passes its own name down, so files in group B inside group A
            // land under Files/A/B; a group without children falls through to the eForm and file
            // handling below.
            if (node is FileGroupInputNode fileGroupNode && fileGroupNode.Children is { Count: > 0 })
            {
                fileGroupNode.Children.ForEach(child => CopyNode(child, Path.Combine(groupName, fileGroupNode.Name)));
                return;
            }

            CopyEForms(node);

            if (node is not BaseFileInputNode fileNode)
                return;

            // Both FilePath and OriginalFilePath are set to the relative destination, so the saved
            // project points inside the package rather than at the source location.
            if (fileNode.OriginalFilePath is not null)
                fileNode.FilePath = fileNode.OriginalFilePath = paths.Copy(fileNode.OriginalFilePath, Path.Combine("Files", groupName));

            // A marker's source file is pointed at the marker's new relative path, but only when
            // it already had an original path.
            if (node is MarkerInputNode marker && marker.SourceFile?.OriginalFilePath is not null)
                marker.SourceFile.OriginalFilePath = fileNode.FilePath;
        }

        void CopyEForms(BaseInputNode node)
        {
            if (node.EForms is not { Count: > 0 })
                return;

            // Records are replaced through a with-expression so each ContentPath becomes a
            // relative path under Attachments/EForms; entries with a blank path are kept
            // unchanged.
            node.EForms = node.EForms.Select(e => !string.IsNullOrWhiteSpace(e.ContentPath)
                ? e with { ContentPath = paths.Copy(e.ContentPath, Path.Combine("Attachments", "EForms")) }
                : e).ToList();
        }
    }

    internal static async Task<FileSystemInfo> CopyCourtProjectFiles(string destinationFilePath, IEnumerable<CourtCopy> filesInCourtProject, CancellationToken token)
    {
        // Files are copied in parallel, so the order of copies is not fixed; a source that does
        // not exist is skipped without error, and an existing target is overwritten.
        await Parallel.ForEachAsync(filesInCourtProject, token, (c, t) => {
            t.ThrowIfCancellationRequested();

            var su = new FileInfo(Path.Combine(destinationFilePath, c.Destination));
            // The parent directory is created only when the target file is missing; if the target
            // exists its directory already exists.
            if (su?.Exists == false) Directory.CreateDirectory(su.DirectoryName); // make sure it exists

            var f = new FileInfo(c.Source);
            if (f is not null && f.Exists) f.CopyTo(Path.Combine(destinationFilePath, c.Destination), overwrite: true);
            return ValueTask.CompletedTask;
        }).ConfigureAwait(false);

        return new DirectoryInfo(destinationFilePath);
    }

    internal static async Task<FileSystemInfo> ZipCourtProjectFilesUsingPipe(string destinationFilePath, IEnumerable<CourtCopy> filesInCourtProject, CancellationToken token)
    {
        // zip to a temp location first, to ensure the destination file is not locked if something goes wrong
        // Zip using System.IO.Compression for efficiency and tighter control
        var temp = Path.GetTempFileName();
        using (FileStream zipToOpen = File.Create(temp))
        using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
        {
            // One pipe serves every entry in turn: a writer task copies the file into the pipe, a
            // reader task drains it into the zip entry, and the pipe is reset before the next
            // entry.
            var pipe = new Pipe();

            // read from the pipe and write into the zip entry
            foreach (var (source, name) in filesInCourtProject)
            {
                FileInfo? sourceFile = new(source);
                // Sources missing on disk are skipped, so they get no entry in the archive.
                if (sourceFile == null || !sourceFile.Exists) continue;

                try
                {
                    token.ThrowIfCancellationRequested();
                    ZipArchiveEntry entry = archive.CreateEntry(name);
                    using var inputStream = sourceFile.OpenRead();
                    using var entryStream = entry.Open();
                    // The writer is completed with any exception from the file copy, which lets
                    // the reader side reach the end of the data.
                    Task[] tasks = [inputStream.CopyToAsync(pipe.Writer, token).ContinueWith(async t => await pipe.Writer.CompleteAsync(t.Exception).ConfigureAwait(false), TaskScheduler.Default), pipe.Reader.CopyToAsync(entryStream, token)];

                    await Task.WhenAll(tasks).ConfigureAwait(false);
                }
                finally
                {
                    // finish reader/writer
                    await pipe.Reader.CompleteAsync().ConfigureAwait(false);
                    // The pipe is reset only after its reader has been completed, so the next
                    // entry starts with an empty pipe.
                    pipe.Reset();
                }
            }
        }
        
        // The finished archive replaces any existing file at the destination only after the zip
        // has been fully written and closed.
        File.Move(temp, destinationFilePath, true);
        return new FileInfo(destinationFilePath);
    }

    public async Task<FileSystemInfo> GenerateProjectPackageAsync(ProjectViewModel project, string destinationFilePath, CountProjectSelection selectType, CountProjectType extractType, CancellationToken token)
        => await CreateCourtProject(project, destinationFilePath, extractType, selectType, token).ConfigureAwait(false);

    public async Task<FileSystemInfo?> CreateCourtProject(ProjectViewModel project, string destinationFilePath, CountProjectType extractType, CountProjectSelection selectType, CancellationToken token)
    {
        var (tempSourceFolder,filesInCourtProject) =  await BuildCourtProjectStructure(project, selectType, token).ConfigureAwait(false);

        // Zip produces a single archive file; every other extract type copies the files into a
        // directory at the destination path.
        return await (extractType switch
        {
            CountProjectType.Zip => ZipCourtProjectFilesUsingPipe(destinationFilePath, filesInCourtProject, token),
            _ => CopyCourtProjectFiles(destinationFilePath, filesInCourtProject, token)
        }).ConfigureAwait(false);
    }

    private class PathCopier()
    {
        private readonly Dictionary<string, string> _PathMap = new();
        

        /// <summary>
        /// The pairs are projected each time this is enumerated, so the result reflects the map as
        /// it is at that moment.
        /// </summary>
        public IEnumerable<CourtCopy> GetCopies => _PathMap.Select(x => new CourtCopy(x.Key, x.Value));

        /// <summary>
        /// TryAdd keeps the first mapping, so a source that was already queued returns its earlier
        /// destination. A new name that clashes gets a numbered suffix before the extension: a
        /// second "report.pdf" in Files becomes Files/report(1).pdf, and a third becomes
        /// Files/report(2).pdf.
        /// </summary>
        public string Copy(string sourcePath, string subDirectory = "", string? filename = null)
        {
            if (filename is null)
            {
                filename = Path.GetFileName(sourcePath);
            }

            // Ensure unique destination filenames in the project structure
            string candidate = Path.Combine(subDirectory, filename);
            if (_PathMap.Values.Contains(candidate))
            {
                int count = 0;
                string newName;
                do
                {
                    count++;
                    newName = $"{Path.GetFileNameWithoutExtension(filename)}({count}){Path.GetExtension(filename)}";
                    candidate = Path.Combine(subDirectory, newName);
                } while (_PathMap.Values.Contains(candidate));
            }

            _PathMap.TryAdd(sourcePath, candidate);

            return _PathMap[sourcePath];
        }
    }

    /// <summary>
    /// Destination is relative to the package root and is used both as the zip entry name and as
    /// the path under the target directory.
    /// </summary>
    public record CourtCopy(string Source, string Destination);
}
