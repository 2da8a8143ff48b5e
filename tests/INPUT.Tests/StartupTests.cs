using INPUT.CommandLine;

namespace INPUT.Tests;

public class StartupTests
{
    [Fact]
    public void CommandLineBecomesStartupOptions()
    {
        var file = Path.GetTempFileName();

        // The file URI becomes a file import, but the https link does not become a case. Passing
        // them sets PreferExistingProcess, and no arguments leave it false.
        var options = StartupCommands.ProcessCommandLine("--new-instance", "--tool", nameof(ToolOption.Workflow),
            "--enable-automation", new Uri(file).AbsoluteUri, "https://portal.example/cases?case=" + Guid.NewGuid());

        Assert.Equal(file, Assert.Single(options.Imports.Files).FullName);
        Assert.Empty(options.Imports.Cases);
        Assert.True(options.Imports.PreferExistingProcess);
        Assert.True(options.NewInstance);
        Assert.Equal(nameof(ToolOption.Workflow), options.Tool);
        Assert.True(options.EnableAutomation);
        Assert.False(StartupCommands.ProcessCommandLine().Imports.PreferExistingProcess);
    }
}
