/*
 * Helpers for the case list: a search-text change reloads the cases, and case items get or lose
 * the checked-state handler on PropertyChanged. A folder tree can be walked lazily or turned into
 * a FileGroupInputNode tree that holds only checked, active evidence. Two overloads build user
 * display names from two kinds of user response attributes.
 */
using Norderio.Partner.Api.Client.Evidence;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Users;
using Norderio.Partner.Api.Client.Users.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.ViewModels.Nodes;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Windows;

namespace INPUT.ViewModels.Cases
{
    /// <summary>
    /// ViewModel for the unified case list, which combines active case items and evidence.
    /// </summary>
    public partial class CaseListViewModel : ObservableObject
    {
        /// <summary>
        /// Partial hook that runs on each SearchText change and rebuilds the list through
        /// ReloadCases.
        /// </summary>
        partial void OnSearchTextChanged(string value)
        {
            ReloadCases();
        }

        /// <summary>
        /// Detaches the same handler that SubscribeActiveCaseItem attaches, so the two calls must
        /// be paired for each item.
        /// </summary>
        private void UnsubscribeActiveCaseItem(CaseItemViewModel item)
        {
            item.PropertyChanged -= OnCaseItemCheckedStateChanged;
        }

        /// <summary>
        /// A second call for the same item would add the handler again, so it would run twice per
        /// change.
        /// </summary>
        private void SubscribeActiveCaseItem(CaseItemViewModel item)
        {
            item.PropertyChanged += OnCaseItemCheckedStateChanged;
        }

        /// <summary>
        /// Lazy depth-first walk that yields each child before that child's own descendants, and
        /// never yields the starting folder; for a folder holding subfolder B (which contains e1)
        /// and then e2, it yields B, e1, e2.
        /// </summary>
        internal static IEnumerable<CaseItemViewModel> FlattenCaseItems(CaseFolderViewModel folder)
        {
            foreach (var child in folder.Children)
            {
                yield return child;
                if (child is CaseFolderViewModel childFolder)
                {
                    foreach (var descendant in FlattenCaseItems(childFolder))
                        yield return descendant;
                }
            }
        }

        private FileGroupInputNode ToFileGroupInputNode(CaseFolderViewModel folder)
        {
            // A null folder name becomes an empty group name.
            var groupNode = new FileGroupInputNode(folder.Name ?? "", null);
            foreach (var child in folder.Children)
            {
                // IsChecked must be exactly true, so an unset (null) check state does not count.
                // Only evidence with Active status is exported.
                if (child is CaseEvidenceViewModel evidenceVM
                    && child.IsChecked == true
                    && evidenceVM.EvidenceStatus == EvidenceStatus.Active)
                {
                    // The node gets the name of the folder that directly contains the evidence.
                    var node = EvidenceNodeFactory(evidenceVM, folder.Name);
                    groupNode.Children.Add(node);
                }
                else if (child is CaseFolderViewModel subFolder)
                {
                    var subNode = ToFileGroupInputNode(subFolder);
                    // Subfolders with no checked, active evidence anywhere below them are left
                    // out. The group returned for the starting folder is kept even when empty.
                    if (subNode.Children.Count > 0)
                        groupNode.Children.Add(subNode);
                }
            }
            return groupNode;
        }

        /// <summary>
        /// Builds the name as the trimmed last name, a separator only when the last name is
        /// non-empty, the trimmed first name, then the badge in parentheses; if every field is null
        /// or blank, the result is an empty string.
        /// </summary>
        internal static string GetUserDisplayName(ListUsers200ResponseDataInnerAttributes userData)
        {
            var displayName = new StringBuilder();
            displayName.Append(userData.LastName?.Trim());
            if (displayName.Length > 0)
                displayName.Append(bvb.pvx(51017));
            displayName.Append(userData.FirstName?.Trim());
            if (!string.IsNullOrWhiteSpace(userData.BadgeNumber))
            {
                displayName.Append(" (");
                // Unlike the last and first names, the badge is appended untrimmed.
                displayName.Append(userData.BadgeNumber);
                displayName.Append(')');
            }
            return displayName.ToString();
        }

        /// <summary>
        /// Returns null when both names are blank after trimming; the separator is added only when
        /// both names are present.
        /// </summary>
        internal static string GetUserDisplayName(UsersExternal200ResponseDataInnerAttributes u)
        {
            var nameParts = u.LastName?.Trim() ?? string.Empty;
            var firstPart = u.FirstName?.Trim() ?? string.Empty;
            var badgePart = u.BadgeNumber?.Trim() ?? string.Empty;

            if (nameParts.Length == 0 && firstPart.Length == 0)
                return null;

            var displayName = new StringBuilder();
            displayName.Append(nameParts);

            if (nameParts.Length > 0 && firstPart.Length > 0)
                displayName.Append(bvb.pvx(51015));
            displayName.Append(firstPart);

            if (badgePart.Length > 0)
                displayName.Append(bvb.pvx(51008)).Append(badgePart).Append(')');

            return displayName.ToString();
        }
    }
}
