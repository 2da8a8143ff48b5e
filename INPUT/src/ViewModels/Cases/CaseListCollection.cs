/*
 * Declares the contracts and factory delegates that the case list is built from. There is an
 * importer that takes lists of case and evidence ids, and a locator that turns an evidence
 * reference into updated info or into a remote stream. The delegates build per-agency case,
 * category and folder collections, evidence view models and file input nodes, and each collection
 * factory takes the agency Guid.
 */
using System.Windows;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Models;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Cases;

public interface IOpenWithImporter
{
    public Task Import(IReadOnlyList<Guid> cases, IReadOnlyList<Guid> evidence);
}

public interface IStreamingLocator
{
    public Task<EcomEvidenceReference?> GetEvidenceInfo(EcomEvidenceReference evidence, CancellationToken token);

    public Task<RemoteStream> GetRemoteStream(EcomEvidenceReference evidence, CancellationToken token);
}


public delegate CaseEvidenceViewModel CaseListEvidenceFactory(GetCase200ResponseData userCase, Guid agencyId, ListEvidence200ResponseDataInner evidenceData);

/// <summary>
/// When allowNone is not passed it defaults to false.
/// </summary>
public delegate CasesCollection CaseListFactory(Guid agencyId, bool allowNone = false);

public delegate CategoriesCollection CategoryListFactory(Guid agencyId);

public delegate FileInputNode EvidenceNodeFactory(CaseEvidenceViewModel evidence, string folderName);

public delegate FoldersCollection FolderListFactory(Guid agencyId);
