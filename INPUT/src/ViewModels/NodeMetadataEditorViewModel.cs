/*
 * Keeps a grid of metadata rows, the category list and a Metadata object in step.
 * RowOnPropertyChanged keeps a single display row, replaces a row whose key repeats another's with
 * a blank row opened for editing, adds free-typed categories and drops unused ones. UpdateMetadata
 * writes the rows into Metadata after removing keys that no row holds.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Commands;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace INPUT.ViewModels
{
   public class NodeMetadataEditorViewModel()
   {
      /// <summary>
      /// Only IsDisplayCategory and Category changes are handled, and every other property returns
      /// at once. A display-flag change also returns before the category list is touched.
      /// </summary>
      public void RowOnPropertyChanged(MetadataRow row, PropertyChangedEventArgs args, ObservableCollection<MetadataRow> rows, ObservableCollection<MetadataCategory> categories, Action<MetadataRow> dataGridEditCellFunc)
      {
         switch (args.PropertyName)
         {
            case nameof(row.IsDisplayCategory):
               SetIsDisplayCategory(row, rows);
               return;
            case nameof(row.Category):
               // Keys are compared through MetadataKey, which falls back to Category. Typing
               // "Author" while another row already has the key "Author" removes this row, appends
               // a blank row at the end and passes it to dataGridEditCellFunc.
               if (rows.Where(x => !ReferenceEquals(x, row)).Any(r=>r.MetadataKey == row.MetadataKey))
               {
                  rows.Remove(row);
                  var newRow = new MetadataRow();
                  rows.Add(newRow);
                  dataGridEditCellFunc(newRow);
               }
               break;
            default:
               return;
         }
         AddCustomCategory(row, categories);
         // Drops categories made without a key (the display name stands in as key) that no row
         // uses by display name any more; categories with a key of their own are kept.
         categories.RemoveWhere(x => x.MetadataKey == x.DisplayName && !rows.Any(r => string.Equals(r.Category, x.DisplayName, StringComparison.Ordinal)));
      }

      public void UpdateMetadata(ObservableCollection<MetadataRow> rows, Metadata metadata, bool isLoading)
      {
         if (isLoading)
            return;

         if (metadata is null)
            return;

         RemoveRows(metadata, rows);

         foreach (var row in rows)
         {
            var key = row.MetadataKey;
            if (!string.IsNullOrWhiteSpace(key))
            {
               // Rows with a blank key are skipped. The narrative flag adds or removes the key for
               // every row, so clearing it on a row takes that row's key out.
               metadata.Set(key, row.Value);
               if (row.IsDisplayCategory)
                  metadata.SetDefaultDisplayKey(key);

               if (row.IsNarrativeReportCategory)
                  metadata.AddDefaultNarrativeReportKey(key);
               else
                  metadata.RemoveDefaultNarrativeReportKey(key);
            }
         }
      }

      /// <summary>
      /// A category already chosen by a row can't be chosen by another.
      /// </summary>
      public void EnableDisableSelectedCategories(ObservableCollection<MetadataRow> rows, ObservableCollection<MetadataCategory> categories)
      {
         foreach (var category in categories)
            category.IsSelectable = !rows.Any(r => string.Equals(r.MetadataKey, category.MetadataKey, StringComparison.Ordinal));
      }

      private void RemoveRows(Metadata metadata, ObservableCollection<MetadataRow> rows)
      {
         var rowKeys = rows.Select(m => m.MetadataKey).ToList();
         var keys = metadata.Select(m => m.Key).ToList();

         // Keys are copied to a list first so that entries can be removed while looping. A key
         // stays if a row holds it or it is editor-hidden.
         foreach (var key in keys.Where(x => !Metadata.EditorHiddenKeys.Contains(x) && !rowKeys.Contains(x)))
            metadata.Remove(key);
      }

      private void AddCustomCategory(MetadataRow row, ObservableCollection<MetadataCategory> categories)
      {
         // Matching is ordinal, so "author" next to an existing "Author" adds a second category.
         if (!string.IsNullOrWhiteSpace(row.Category) && !categories.Any(x => string.Equals(row.Category, x.DisplayName, StringComparison.Ordinal)))
            categories.Add(new MetadataCategory(row.Category, null));
      }

      private void SetIsDisplayCategory(MetadataRow row, ObservableCollection<MetadataRow> rows)
      {
         // Setting the flag clears it on every other row. Clearing it when no row is flagged sets
         // it back, so one row stays the display row.
         if (row.IsDisplayCategory)
         {
            foreach (var item in rows.Where(x => !ReferenceEquals(x, row)))
               item.IsDisplayCategory = false;

            return;
         }

         if (!rows.Any(x => x.IsDisplayCategory))
            row.IsDisplayCategory = true;
      }
   }
}
