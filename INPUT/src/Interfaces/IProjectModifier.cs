/*
 * Modifies the project at a file path by handing its view model to an async action.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using INPUT.Projects;

namespace INPUT.Interfaces;

public interface IProjectModifier
{
    Task ModifyProjectAsync(FileInfo path, Func<ProjectViewModel, Task> modifyAction);
}
