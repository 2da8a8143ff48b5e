/*
 * Carries case details with default label strings that can be changed only at initialization, plus
 * an image's size and margins as MigraDoc units.
 */
using MigraDoc.DocumentObjectModel;

namespace INPUT.Pdf.ImageReports;

public class CaseInfo
{
    public string CaseName { get; set; }

    public string CreatedBy { get; set; }

    public string CaseNameHeader { get; init; } = "Case Name: ";

    public string NumberOfItemsHeader { get; init; } = "Number of Items in Case: ";

    public string CreatedByHeader { get; init; } = "Created By: ";

    public string CreatedOnHeader { get; init; } = "Date/Time Created: ";
}

/// <summary>
/// Each Unit keeps its own measure type.
/// </summary>
internal record ImagePositioningInfo(Unit ImageWidth, Unit ImageHeight, Unit HorizontalMargin, Unit TopMargin);
