/*
 * Holds one case from the list-cases API response for display, with its fields copied once in the
 * constructor.
 */
using Norderio.Partner.Api.Client.Cases.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace INPUT.ViewModels.Cases
{
    /// <summary>
    /// Represents a case item in a list of cases.
    /// </summary>
    public partial class CaseListItemViewModel : ObservableObject
    {
        public Guid? CaseId { get; }
        /// <summary>
        /// Owner is the only observable, settable field, so it can be filled in after construction
        /// and the view is notified.
        /// </summary>
        [ObservableProperty]
        private string? _Owner;
        public string? CaseTitle { get; }
        public string? Description { get; }
        public DateTimeOffset? CreatedOn { get; }
        public DateTimeOffset? LastUpdatedOn { get; }
        public CaseStatus? Status { get; }

        public CaseListItemViewModel(Guid caseId, ListCases200ResponseDataInnerAttributes caseData)
        {
            CaseId = caseId;
            CaseTitle = caseData.Title;
            // Both dates are built here, so they are never null even though their properties are
            // nullable.
            LastUpdatedOn = new(caseData.LastModified);
            Description = caseData.Description;
            Status = caseData.Status;
            CreatedOn = new(caseData.CreatedOn);
        }
    }
}
