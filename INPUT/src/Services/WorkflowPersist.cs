/*
 * Keeps a most-recently-used list of workflow ids in writeable options, with each id keyed by the
 * time it was last used. Every public call first reloads the list from the settings, so the
 * in-memory sorted list is only a working copy. Persisting an id drops its older entry, adds it
 * again with the current time, and writes back only the newest five.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.Lib.Extensions;

namespace INPUT.Services;

public class WorkflowPersist(IWriteableOptions<WorkflowOptions> settings) : IWorkflowPersist
{
    private const int MaxPersistedWorkflows = 5;

    private readonly IWriteableOptions<WorkflowOptions> _Settings = settings;
    /// <summary>
    /// Sorted by ascending timestamp, so the oldest use comes first.
    /// </summary>
    private readonly SortedList<DateTime, Guid> _MostRecentlyUsedWorkflows = [];

    public IList<Guid> GetMostRecentlyUsedWorkflows()
    {
        LoadSettings();
        // Reversing the ascending list returns the ids newest first.
        return _MostRecentlyUsedWorkflows
            .Reverse()
            .Select(setting => setting.Value)
            .ToList();
    }

    public void PersistRecentlyUsedWorkflow(Guid workflowPersistenceId)
    {
        if (workflowPersistenceId == Guid.Empty)
        {
            return;
        }

        LoadSettings();

        // Removing the earlier entry keeps each id in the list only once.
        if (_MostRecentlyUsedWorkflows.Values.Contains(workflowPersistenceId))
        {
            var alreadyPersisted = _MostRecentlyUsedWorkflows.First(x => x.Value.Equals(workflowPersistenceId));
            _MostRecentlyUsedWorkflows.Remove(alreadyPersisted.Key);
        }

        _MostRecentlyUsedWorkflows.Add(DateTime.Now, workflowPersistenceId);
        SaveSettings();
    }

    private void LoadSettings()
    {
        _MostRecentlyUsedWorkflows.Clear();

        var recentWorkflows = _Settings.CurrentValue.RecentWorkflows;
        if (recentWorkflows is null)
        {
            return;
        }

        // Assigning through the indexer lets a later entry with the same timestamp replace an
        // earlier one.
        recentWorkflows.ForEach(x => _MostRecentlyUsedWorkflows[x.Executed] = x.Id);
    }

    private void SaveSettings()
    {
        // Sorting newest first before Take trims the list: with six entries, the oldest one is not
        // saved.
        _Settings.Update(x => x.RecentWorkflows = _MostRecentlyUsedWorkflows
            .OrderByDescending(w => w.Key)
            .Take(MaxPersistedWorkflows)
            .Select(kv => new RecentWorkflow(kv.Value, kv.Key))
            .ToList());
    }
}
