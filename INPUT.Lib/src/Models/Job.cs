using INPUT.Lib.Services;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace INPUT.Lib.Models;

/// <summary>
/// Wraps a job object so child processes end when the job handle closes.
/// </summary>
internal class Job
{
    private readonly IntPtr _Job;
    private static Version Windows8Version { get; } = new Version(6, 2, 0, 0);

    /// <summary>
    /// Checks whether or not a process can be assigned to a job object.
    /// Windows pre-8 does not support nested job objects. Assigning fails when the process is already in any job object.
    /// </summary>
    /// <param name="process">Process instance to check.</param>
    /// <returns>True if the process can be assigned a job object. False otherwise.</returns>
    internal static bool CanAssignProcessToJobObject(Process process)
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return false;
        }

        // From 6.2 on, nested jobs are allowed, so assignment is assumed possible without
        // checking.
        if (Environment.OSVersion.Version >= Windows8Version)
        {
            return true;
        }

        var ret = false;
        // Before 6.2, a process already in any job cannot join another, so membership is queried
        // first.
        JobManager.ThrowOnFailure(() => JobManager.IsProcessInJob(process.Handle, IntPtr.Zero, out ret));
        return !ret;
    }

    internal Job()
    {
        _Job = JobManager.CreateJobObject(IntPtr.Zero, null);

        // CreateJobObject returns zero on failure, which is turned into an exception here.
        JobManager.ThrowOnFailure(() => _Job != IntPtr.Zero);

        var info = new JobManager.JobobjectExtendedLimitInformation
        {
            BasicLimitInformation =
            {
                LimitFlags = JobManager.JobObjectLimit.JobObjectLimitKillOnJobClose
            }
        };

        // The struct size is passed so the native call reads the extended layout.
        JobManager.ThrowOnFailure(() => JobManager.SetInformationJobObject(_Job, JobManager.JobObject.JobObjectExtendedLimitInformation, ref info,
            (uint)Marshal.SizeOf<JobManager.JobobjectExtendedLimitInformation>()));
    }

    internal void AssignProcessToJobObject(Process process)
    {
        JobManager.ThrowOnFailure(() => JobManager.AssignProcessToJobObject(_Job, process.Handle));
    }
}
