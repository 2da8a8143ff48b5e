/*
 * Holds one editable metadata entry for a grid: the chosen category, the key it maps to, the
 * editor kind, the value, and flags for display and narrative-report use. Choosing a category
 * copies its editor, key, edit permission and display name onto the row. When no key is set, the
 * category text serves as the key, so a free-typed category still gives a usable key.
 */
using System.Linq;
using INPUT.Lib.NodeData;
using INPUT.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels
{
   public class MetadataRow : ObservableObject
   {
      private IOrderedEnumerable<MetadataCategory> _Categories;
      public IOrderedEnumerable<MetadataCategory> Categories
      {
         // The list is sorted by display name again on every read and is null until categories are
         // assigned.
         get => _Categories?.OrderBy(x => x.DisplayName);
         set => SetProperty(ref _Categories, value);
      }

      private MetadataCategory _SelectedCategory;
      public MetadataCategory SelectedCategory
      {
         get => _SelectedCategory;
         set
         {
            // The follow-on assignments run only when the selection actually changes. A null
            // selection sets the editor to Default, the key to null (so it falls back to Category)
            // and allows editing, but keeps the typed category text.
            if (SetProperty(ref _SelectedCategory, value))
            {
               Editor = value?.Editor ?? EditorType.Default;
               MetadataKey = value?.MetadataKey;
               AllowEditing = value?.AllowEditing ?? true;
               if (value != null)
                  Category = value.DisplayName;
            }
         }
      }

      private bool? _AllowEditing;
      public bool? AllowEditing
      {
         get => _AllowEditing;
         set => SetProperty(ref _AllowEditing, value);
      }

      private string _Category;
      public string Category
      {
         get => _Category;
         set => SetProperty(ref _Category, value);
      }

      private string _MetadataKey;
      public string MetadataKey
      {
         get => _MetadataKey ?? Category;
         set => _MetadataKey = value;
      }

      private EditorType _Editor;
      public EditorType Editor
      {
         get => _Editor;
         set => SetProperty(ref _Editor, value);
      }

      private object _Value;
      public object Value
      {
         get => _Value;
         set => SetProperty(ref _Value, value);
      }

      private bool _IsDisplayCategory;
      public bool IsDisplayCategory
      {
         get => _IsDisplayCategory;
         set => SetProperty(ref _IsDisplayCategory, value);
      }

      private bool _IsNarrativeReportCategory;
      public bool IsNarrativeReportCategory
      {
         get => _IsNarrativeReportCategory;
         set => SetProperty(ref _IsNarrativeReportCategory, value);
      }

      /// <summary>
      /// Only null or a whitespace-only string counts as empty, so "  " gives true while 0 or false
      /// give false.
      /// </summary>
      public bool IsEmpty
      {
         get
         {
            if (Value == null)
               return true;

            if (Value is string str)
               return string.IsNullOrWhiteSpace(str);

            return false;
         }
      }

      private bool _IsSelectable;
      public bool IsSelectable
      {
         get => _IsSelectable;
         set => SetProperty(ref _IsSelectable, value);
      }

      /// <summary>
      /// A row with no category selected can be deleted.
      /// </summary>
      public bool CanDelete => SelectedCategory?.CanDelete ?? true;
   }
}
