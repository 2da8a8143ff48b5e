using INPUT.CommandLine;

namespace INPUT.Tests;

public class StartupTests
{
    [Fact]
    public void CommandLineBecomesStartupOptions()
    {
        var file = Path.GetTempFileName();

        var options = StartupCommands.ProcessCommandLine("--new-instance", new Uri(file).AbsoluteUri,
            "https://portal.example/cases?case=" + Guid.NewGuid());

        Assert.Equal(file, Assert.Single(options.Imports.Files).FullName);
        Assert.Empty(options.Imports.Cases);
        Assert.True(options.Imports.PreferExistingProcess);
        Assert.False(StartupCommands.ProcessCommandLine().Imports.PreferExistingProcess);
    }
}
