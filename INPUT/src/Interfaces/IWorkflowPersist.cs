/*
 * Stores and returns recently used workflows, identified by Guid.
 */
using System;
using System.Collections.Generic;

namespace INPUT.Interfaces;

public interface IWorkflowPersist
{
    IList<Guid> GetMostRecentlyUsedWorkflows();

    void PersistRecentlyUsedWorkflow(Guid workflow);
}
