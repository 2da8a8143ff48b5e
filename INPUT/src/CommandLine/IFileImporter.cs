/*
 * Contract that imports a set of startup imports asynchronously.
 */
using System.Threading.Tasks;

namespace INPUT.CommandLine;

public interface IFileImporter
{
    Task Import(StartupImports imports);
}
