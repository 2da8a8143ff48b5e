/*
 * Migrates workflow defaults and the recent-workflows list from a legacy XML settings document
 * into WorkflowOptions. The three directory and file-name values are assigned only when read,
 * while the recent list is rebuilt from every item element under the SerializableDictionary root.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Properties;
using INPUT.Services.Workflows;

namespace INPUT.Migrations;

internal record MigrateWorkflowSettings : MigrateUserSettingsBase<WorkflowOptions>
{
    public MigrateWorkflowSettings(IWriteableOptions<WorkflowOptions> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, WorkflowOptions options)
    {
        if (document.TryGetValue("DefaultInputDirectory" , out string? defaultInputDirectory))options.LastSelectedDirectory = defaultInputDirectory;
        if (document.TryGetValue("OutputDirectory"       , out string? outputDirectory))options.DefaultOutputDirectory = outputDirectory;
        if (document.TryGetValue("OutputFileName"        , out string? outputFileName))options.DefaultOutputFileName = outputFileName;

        // Unlike the keys above, this assignment is unconditional: with no matching item elements
        // RecentWorkflows becomes an empty list.
        options.RecentWorkflows = document
        .XPathSelectElements("/SerializableDictionary/item")
        .Select(mru => 
        {
            var values = mru.XPathSelectElements("string").ToList();
            // An entry is kept only with exactly two string children, an invariant-culture date
            // then a Guid; anything else, such as three strings or a bad Guid, yields null and is
            // discarded by OfType.
            return values.Count == 2 && DateTime.TryParse(values[0].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime time) && Guid.TryParse(values[1].Value, out Guid id) ? new RecentWorkflow(id, time) as RecentWorkflow? : null;
        })
        .OfType<RecentWorkflow>()
        .ToList();
    }
}
