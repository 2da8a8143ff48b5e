/*
 * Carries a list of evidence uploads as a deferrable message, tracks each upload's byte progress
 * and outcome, and rolls those into one job's percentage and localized status. Each UploadItem
 * receives byte increments through IProgress<long> and raises a Progress change. When Items is
 * assigned, ProcessEvidenceJob subscribes to those changes and recomputes the average. Callers
 * await WaitAsync, which resolves when Complete or Fail is called.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Properties;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
namespace INPUT.Services.PartnerApi;

public record UploadPartnerEvidenceMessage(IReadOnlyList<UploadItem> UploadItems) : DeferrableMessage
{
    public bool ShowProgress { get; init; } = true;
}

public record UploadEvidenceCompletedMessage();

public partial class UploadItem(BaseFileInputNode FileNode) : ObservableObject, IProgress<long>
{
    [ObservableProperty]
    private double _Progress;

    private long _Uploaded;

    /// <summary>
    /// Continuations run asynchronously rather than inline on the thread calling Complete or Fail;
    /// after the first result or exception is set, later calls are ignored.
    /// </summary>
    private TaskCompletionSource<bool> Completion { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public BaseFileInputNode FileNode { get; init; } = FileNode;
    public Guid? CaseId { get; init; }
    public Guid? FolderId { get; init; }
    public IReadOnlyList<string> Categories { get; init; }
    public bool UpdateNodeEvidenceId { get; init; }
    public long Size { get; set; }

    public Task<bool> WaitAsync() => Completion.Task;

    public void Complete() => Completion.TrySetResult(true);

    public void Fail(Exception exception) => Completion.TrySetException(exception);

    void IProgress<long>.Report(long value)
    {
        // Each reported value is an increment, not a running total; Interlocked keeps concurrent
        // reports from losing bytes.
        var total = Interlocked.Add(ref _Uploaded, value);
        // With Size 200, reports of 50 then 100 give 0.75; a Size of zero or below keeps Progress
        // at 0.
        Progress = Size > 0 ? Math.Clamp(total / (double)Size, 0, 1) : 0;
    }
}

class ProcessEvidenceJob(IMessenger messenger, ILocalizer localizer) : ProgressItem(messenger)
{
    private readonly IReadOnlyList<UploadItem> _Items;

    public IReadOnlyList<UploadItem> Items
    {
        get => _Items;
        init
        {
            _Items = value;
            Progress = 0;
            // Subscription happens only here, so items must be supplied through this initializer
            // to drive the job's progress.
            value.ForEach(x => x.PropertyChanged += ItemProgressChanged);
        }
    }

    private ILocalizer Localizer = localizer;

    private void ItemProgressChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(UploadItem.Progress))
        {
            // Averages item fractions as a percentage: items at 0.5 and 1.0 give 75.
            Progress = (int)(100 * Items.Sum(static x => x.Progress) / Items.Count);
        }
    }

    public override string Description => State switch
    {
        ProgressState.Processing => Localizer[LocalizationKey.UploadEvidence_Processing],
        ProgressState.Success    => Localizer[LocalizationKey.UploadEvidence_Success],
        ProgressState.Failure    => Localizer[LocalizationKey.UploadEvidence_Failure],
        ProgressState.Cancelled  => Localizer[LocalizationKey.UploadEvidence_Cancelled],
        _                        => string.Empty
    };
}
