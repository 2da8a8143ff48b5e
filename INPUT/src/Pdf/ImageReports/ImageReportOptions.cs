/*
 * Holds the immutable settings that the report generator and its pages read, covering headers,
 * section toggles, metadata categories, case info, logo and PDF-metadata behaviour.
 */
using System;
using System.Collections.Generic;
using INPUT.Models;

namespace INPUT.Pdf.ImageReports;

public record ImageReportOptions
{
    public string PageNumberHeader
    {
        get;
        init;
    }

    public string? ExhibitReferenceHeader
    {
        get;
        init;
    }

    public string? ExhibitDescriptionHeader
    {
        get;
        init;
    }

    public bool IncludeReportHeader
    {
        get;
        init;
    }

    public bool IncludeTableOfContents
    {
        get;
        init;
    }

    public bool AddEmbeddedAttachments
    {
        get;
        init;
    }

    public uint TableOfContentsHeaderColor
    {
        get;
        // This default applies whenever the initializer omits a color.
        init;
    } = 0xff000080;

    public List<MetadataCategory> MetadataCategories
    {
        get;
        // The default is an empty list rather than null, so callers can enumerate it without a
        // check.
        init;
    } = [];

    public CaseInfo? CaseInfo
    {
        get;
        init;
    }

    public ReadOnlyMemory<byte> LogoBytes
    {
        // When the logo is left unset it is an empty memory block, not null.
        get;
        init;
    }

    public bool AttachExhibitInfoToPdfMetadata
    {
        get;
        init;
    }
}
