using INPUT.Lib.Models;
using INPUT.Projects;

namespace INPUT.Tests;

/// <summary>An older project file (versions 3 to 5) gets its short type names rewritten to the current qualified names.</summary>
public class ProjectMigrationJobTests
{
    [Fact]
    public void OldTypeNamesBecomeCurrentOnesOnlyForOldVersions()
    {
        // Files of versions 3 to 5 store short type names followed by a bare comma, with no
        // namespace or assembly.
        const string old = """{"Clip":{"$type":"Subclip,"},"Marks":{"$type":"MarkedSection,"}}""";

        var migrated = ProjectFileUpdater.UpgradePreviousVersionToCurrentVersion(old, 5);

        Assert.Contains($"\"{typeof(Subclip).FullName}, INPUT.Lib\"", migrated);
        Assert.Contains($"\"{typeof(MarkedSection).FullName}, INPUT.Lib\"", migrated);
        // From version 6 on, the text comes back unchanged.
        Assert.Equal(old, ProjectFileUpdater.UpgradePreviousVersionToCurrentVersion(old, 6));
    }

    [Fact]
    public void NamesEndingInAnotherOldNameKeepTheirOwnType()
    {
        // Each old name must be matched whole; a longer name must not be rewritten to a shorter
        // old name it ends with.
        const string old = """{"Mark":{"$type":"MarkInFrame,"},"Probe":{"$type":"FfmpegMetadata,"}}""";

        var migrated = ProjectFileUpdater.UpgradePreviousVersionToCurrentVersion(old, 5);

        Assert.Contains($"\"{typeof(MarkInFrame).FullName}, INPUT.Lib\"", migrated);
        Assert.Contains($"\"{typeof(FfmpegMetadata).FullName}, INPUT.Lib\"", migrated);
    }
}
