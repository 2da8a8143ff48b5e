/*
 * Delays command-line imports until an app-started message arrives, then runs plain files and
 * case/evidence paths in parallel. The constructor registers with the messenger, and its Receive
 * opens a one-shot gate that Import awaits. If any file has a project extension, a project load is
 * sent and nothing else is imported. Otherwise every path is aggregated, turned into groups and
 * added to the file list.
 */
using System.IO;

using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;
using INPUT.Lib.CalreroParser;
using INPUT.Messages;
using INPUT.Projects;
using INPUT.ViewModels;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.FileList;

using Microsoft.Extensions.Options;

namespace INPUT.CommandLine;

public class FileImporter : IRecipient<AppStartedMessage>, IFileImporter
{
    private readonly AggregatorResultConverter _AggregatorConverter;
    private readonly Lazy<MainWindowViewModel> _MainViewModel;
    private readonly Lazy<IFileList> _FileList;
    private readonly IOpenWithImporter _OpenWithImporter;
    private readonly IMessenger _Messenger;
    private readonly IFileAggregator _FileAggregator;
    /// <summary>
    /// RunContinuationsAsynchronously stops Import's continuations from running inline on the
    /// thread that sends the message, and TrySetResult makes repeat messages harmless.
    /// </summary>
    private readonly TaskCompletionSource<bool> _AppStartupLock = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public FileImporter(AggregatorResultConverter aggregatorConverter, Lazy<MainWindowViewModel> mainViewModel,
        Lazy<IFileList> fileList, IOpenWithImporter openWithImporter, IMessenger messenger,
        IFileAggregator fileAggregator, IOptionsMonitor<IgnoreFilesSettings> settings)
    {
        ArgumentNullException.ThrowIfNull(aggregatorConverter);
        _AggregatorConverter = aggregatorConverter;

        ArgumentNullException.ThrowIfNull(mainViewModel);
        _MainViewModel = mainViewModel;

        ArgumentNullException.ThrowIfNull(fileList);
        _FileList = fileList;

        ArgumentNullException.ThrowIfNull(openWithImporter);
        _OpenWithImporter = openWithImporter;

        ArgumentNullException.ThrowIfNull(messenger);
        _Messenger = messenger;

        ArgumentNullException.ThrowIfNull(fileAggregator);
        _FileAggregator = fileAggregator;

        ArgumentNullException.ThrowIfNull(settings);
        // Only Receive completes the gate, so without this registration Import would wait
        // indefinitely.
        messenger.RegisterAll(this);
    }

    void IRecipient<AppStartedMessage>.Receive(AppStartedMessage message)
    {
        _AppStartupLock.TrySetResult(true);
    }

    public async Task Import(StartupImports imports)
    {
        // A null list does not match [], so it falls through to the gate.
        if (imports is { Files: [], Cases: [], Evidence: [] })
        {
            return;
        }

        await _AppStartupLock.Task.ConfigureAwait(false);

        var fileTask = ImportFiles(imports.Files!);
        var caseTask = _OpenWithImporter.Import(imports.Cases!, imports.Evidence!);

        await Task.WhenAll(fileTask, caseTask).ConfigureAwait(false);
    }

    private async Task ImportFiles(IReadOnlyList<FileSystemInfo> items)
    {
        if (items is null or [])
        {
            return;
        }

        var files = items.OfType<FileInfo>().Distinct().ToList();
        // The outer loop runs over extensions, so the first extension in AllExtensions with a
        // match decides the file, not file order.
        var project = ProjectViewModel.AllExtensions.SelectMany(x => files.Where(f => string.Equals(x, f.Extension, StringComparison.OrdinalIgnoreCase))).FirstOrDefault();

        if (project is not null)
        {
            // Reading Value forces the main view model to be built before the message is sent.
            _ = _MainViewModel.Value;
            _Messenger.Send(new LoadProjectMessage(project));
            return;
        }

        // Directories and duplicate entries are passed here too, since this uses items rather than
        // the filtered files.
        var result = await _FileAggregator.AggregateFiles(items.Select(x => x.FullName), CancellationToken.None).ConfigureAwait(false);
        var fileGroups = await _AggregatorConverter.ToGroups(result).ToListAsync().ConfigureAwait(false);

        _FileList.Value.AddGroups(fileGroups);
    }
}
