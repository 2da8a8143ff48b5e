using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Collections;
using INPUT.Lib.Extensions;
using System.Linq;
using INPUT.Services;

namespace INPUT.ViewModels.Cases
{
    /// <summary>
    /// Represents a folder in a collection of cases.
    /// </summary>
    public class CaseFolderViewModel : CaseItemViewModel,
        IRecipient<CaseItemCheckedChangedMessage>
    {
        /// <summary>
        /// The folder's ID. Used to retrieve additional information and the list of children.
        /// </summary>
        public string FolderId { get; private set; }

        /// <summary>
        /// Order and contents decide the folder's checked state, so an item added or removed here
        /// changes what IsChecked reports.
        /// </summary>
        public ConcurrentCollection<CaseItemViewModel> Children { get; } = new();

        public CaseFolderViewModel(IMessenger messenger) :
            base(messenger)
        {
            // Receives every checked-changed message on this messenger, not only those from its
            // own children, and recomputes its state each time.
            Messenger.RegisterAll(this);
        }

        public void Initialize(string folderId, string name)
        {
            Name = name;
            FolderId = folderId;
        }

        /// <summary>
        /// An empty folder reports true, because All over no children is true.
        /// </summary>
        protected override bool? GetChecked()
        {
            // If all children are true, return true
            // If all children are false, return false
            // If some children are true and some children are false, return null
            bool AllAreTrue = Children.All(c => c.IsChecked == true);
            if (AllAreTrue)
                return true;
            // Any child that is true or mixed makes the folder mixed once not all are true.
            if (!Children.Any(c => c.IsChecked != false))
                return false;
            return null;
        }

        protected override void SetChecked(bool? value)
        {
            // Setting null from the UI changes nothing. Evidence that is not Active keeps its
            // state, so a folder can stay mixed after being ticked.
            if (value != null)
                Children.Where(c => c is CaseFolderViewModel
                    || (c is CaseEvidenceViewModel casevid
                    && casevid.EvidenceStatus == Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.Active))
                    .ForEach(c => c.IsChecked = value);
        }

        /// <summary>
        /// Raising the change lets bindings reread IsChecked, which recomputes it from the
        /// children.
        /// </summary>
        public void Receive(CaseItemCheckedChangedMessage message) =>
            // Data changed, update this IsChecked property to reflect the new data
            OnPropertyChanged(nameof(IsChecked));
    }
}
