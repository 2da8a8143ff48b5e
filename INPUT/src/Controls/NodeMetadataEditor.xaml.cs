/*
 * Shows a node's metadata as editable rows in a DataGrid and keeps those rows and the Metadata
 * object in step. LoadData builds the rows when the control is created, when the DataContext
 * changes and when InsistedCategories changes. It adds insisted categories first, then provider
 * categories that are not already insisted, then any metadata keys that still have no row. Row and
 * collection changes go to NodeMetadataEditorViewModel, which updates the Metadata, with IsLoading
 * telling it whether a rebuild is running. Each row also subscribes to Metadata.Updated, so
 * changes made outside the grid refresh the row's value.
 */
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using INPUT.Converters;

namespace INPUT.Controls;

public partial class NodeMetadataEditor
{
    /// <summary>
    /// Defaults to false and has no change callback, so setting it does not rebuild the rows.
    /// </summary>
    public static readonly DependencyProperty IsDateTimeUtcProperty = DependencyProperty.Register(
        nameof(IsDateTimeUtc),
        typeof(bool),
        typeof(NodeMetadataEditor),
        new PropertyMetadata(false));

    /// <summary>
    /// The change callback calls LoadData, so replacing the list rebuilds every row against the new
    /// required categories.
    /// </summary>
    public static readonly DependencyProperty InsistedCategoriesProperty = DependencyProperty.Register(
        nameof(InsistedCategories),
        typeof(IList<MetadataCategory>),
        typeof(NodeMetadataEditor),
        new PropertyMetadata(new List<MetadataCategory>(), (o, args) =>
        {
            if (o is NodeMetadataEditor editor) editor.LoadData();
        }));

    /// <summary>
    /// Resolved from the locator only outside design mode, so in the designer it and the time zone
    /// provider stay null.
    /// </summary>
    private readonly INodeMetadataCategoriesProvider _CategoriesProvider;
    /// <summary>
    /// Holds every category a row can pick, including categories that have no row of their own.
    /// </summary>
    private readonly ObservableCollection<MetadataCategory> _AllCategories = [];
    private readonly ObservableCollection<MetadataRow> _Rows = [];
    private readonly ITimeZoneProvider _TimeZoneProvider;
    private readonly NodeMetadataEditorViewModel _ViewModel = new();

    public NodeMetadataEditor()
    {
        InitializeComponent();
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            _CategoriesProvider = Locator.GetRequiredService<INodeMetadataCategoriesProvider>();
            _TimeZoneProvider = Locator.GetRequiredService<ITimeZoneProvider>();
        }

        // The grid source and handlers are attached before LoadData, so the first rows already
        // pass through RowsOnCollectionChanged and get their handlers.
        DataGrid.ItemsSource = _Rows;
        DataContextChanged += OnDataContextChanged;
        _Rows.CollectionChanged += RowsOnCollectionChanged;
        LoadData();
    }

    /// <summary>
    /// Set only while LoadData runs and handed to UpdateMetadata with each change, marking changes
    /// caused by a rebuild rather than by the user.
    /// </summary>
    private bool IsLoading { get; set; } = false;

    public bool IsDateTimeUtc
    {
        get => (bool)GetValue(IsDateTimeUtcProperty);
        set => SetValue(IsDateTimeUtcProperty, value);
    }

    private Metadata? Metadata { get; set; }

    public ICollection<MetadataCategory> InsistedCategories
    {
        get => (ICollection<MetadataCategory>)GetValue(InsistedCategoriesProperty);
        set => SetValue(InsistedCategoriesProperty, value);
    }

    public TimeZoneInfo TargetTimeZone => _TimeZoneProvider.Current;

    private void RowsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Every collection change walks all rows, so removing the handler before adding it leaves
        // exactly one subscription per row.
        foreach (var item in _Rows)
        {
            item.PropertyChanged -= RowOnPropertyChanged;
            item.PropertyChanged += RowOnPropertyChanged;
            // Each row gets the full category list sorted by display name.
            item.Categories = _AllCategories.OrderBy(x => x.DisplayName);
        }

        _ViewModel.UpdateMetadata(_Rows, Metadata, IsLoading);
        EnableDisableSelectedCategories();
    }

    private void OnDataGridEditCellFunc(MetadataRow row)
    {
        DataGrid.EditCell(row, 0);
    }

    private void RowOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is MetadataRow row)
        {
            // Row-level rules live in the view model, which can start editing a row's first cell
            // through the callback.
            _ViewModel.RowOnPropertyChanged(row, e, _Rows, _AllCategories, OnDataGridEditCellFunc);
        }

        _ViewModel.UpdateMetadata(_Rows, Metadata, IsLoading);
    }

    private void AddRowItem_OnClick(object sender, RoutedEventArgs e)
    {
        var r = new MetadataRow();
        _Rows.Add(r);
        // A row added to an empty grid becomes the display category.
        if (_Rows.Count == 1)
        {
            r.IsDisplayCategory = true;
        }

        DataGrid.EditCell(r, 0);
    }

    private void Delete_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        // With one row or none, nothing is deleted, so the grid always keeps at least one row.
        if (_Rows.Count <= 1)
        {
            return;
        }

        // The selection is copied with ToList because removing rows changes SelectedItems during
        // the loop.
        foreach (var selected in DataGrid.SelectedItems.OfType<MetadataRow>().ToList())
        {
            var removed = _Rows.Remove(selected);
            if (Metadata != null)
            {
                // The key is removed from the metadata too, and a null key is passed as an empty
                // string.
                Metadata.Remove(selected.MetadataKey ?? "");
            }

            //If the display category was deleted here then set it on the first row
            if (selected.IsDisplayCategory)
            {
                _Rows[0].IsDisplayCategory = true;
            }
        }
    }

    private void Delete_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Stops the delete command from routing past this control.
        e.ContinueRouting = false;
        e.CanExecute = _Rows.Count > 1;
        if (e.CanExecute)
        {
            foreach (var selected in DataGrid.SelectedItems.OfType<MetadataRow>().ToList())
            {
                e.CanExecute = !selected.IsDisplayCategory && selected.CanDelete;
            }
        }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // A DataContext that is not Metadata leaves Metadata null, so only category rows without
        // values are built.
        Metadata = e.NewValue as Metadata;
        LoadData();

        var row = _Rows.FirstOrDefault();
        if (row is not null)
        {
            // Editing starts in the value column of the first row.
            DataGrid.EditCell(row, 1);
        }
    }

    private void LoadData()
    {
        IsLoading = true;
        try
        {
            _Rows.Clear();
            _AllCategories.Clear();
            // Insisted categories come first and provider categories are filtered by key, so
            // insisted [A] and provider [A, B] give [A, B].
            var categories = new List<MetadataCategory>();
            categories.AddRange(InsistedCategories);
            categories.AddRange(_CategoriesProvider.GetCurrentCategories().Where(IsNotInsisted));
            foreach (var category in categories)
            {
                if (Metadata.EditorHiddenKeys.Contains(category.MetadataKey)) continue;
                _AllCategories.Add(category);
                // Categories that are not included can still be chosen in a row but get no row of
                // their own.
                if (!category.IsIncluded)
                {
                    continue;
                }

                var row = new MetadataRow()
                {
                    SelectedCategory = category,
                    MetadataKey = category.MetadataKey,
                    Editor = category.Editor,
                    Value = Metadata?.Get<object>(category.MetadataKey),
                    IsSelectable = category.IsSelectable,
                    AllowEditing = category.AllowEditing
                };

                AddMetadataValueChangedHandler(Metadata, row);
                _Rows.Add(row);
            }

            if (Metadata is not null)
            {
                // Keys that are in the metadata but have no category row get a row labelled with
                // the category display name, or with the raw key when no category matches.
                foreach (var item in Metadata)
                {
                    if (Metadata.EditorHiddenKeys.Contains(item.Key)) continue;
                    if (_Rows.All(x => x.MetadataKey != item.Key))
                    {
                        var category = _AllCategories.FirstOrDefault(x => x.MetadataKey == item.Key);
                        var row = new MetadataRow()
                        {
                            SelectedCategory = category,
                            Category = category?.DisplayName ?? item.Key,
                            Value = item.Value,
                        };
                        AddMetadataValueChangedHandler(Metadata, row, item.Key);
                        _Rows.Add(row);
                    }
                }
            }

            var defaultDisplayKey = Metadata?.GetDefaultDisplayKey();
            // The display category is the row with the metadata's default display key, or the
            // first row when no row matches.
            var defaultCategory = _Rows.FirstOrDefault(x => x.MetadataKey == defaultDisplayKey) ?? _Rows.FirstOrDefault();
            if (defaultCategory != null)
            {
                defaultCategory.IsDisplayCategory = true;
            }

            var defaultNarrativeReportKeys = Metadata?.GetDefaultNarrativeReportKeys();
            if (defaultNarrativeReportKeys != null)
            {
                foreach (var row in _Rows.Where(x => defaultNarrativeReportKeys.Contains(x.MetadataKey)))
                {
                    row.IsNarrativeReportCategory = true;
                }
            }
        }
        finally
        {
            // Reset in finally so a failed rebuild does not leave later updates marked as loading.
            IsLoading = false;
        }
    }

    internal static void AddMetadataValueChangedHandler(Metadata? metadata, MetadataRow row, string? key = null)
    {
        // The key defaults to the row's MetadataKey, and nothing is subscribed when the metadata
        // or the key is null.
        key ??= row.MetadataKey;
        if (metadata == null || key == null)
        {
            return;
        }

        metadata.Updated += (a, e) =>
        {
            // Updated passes the changed keys as memory, so the row reloads its value only when
            // its own key is among them.
            if (MemoryMarshal.ToEnumerable(e).Contains(key))
            {
                row.Value = metadata.Get<object>(key);
            }
        };
    }

    private bool IsNotInsisted(MetadataCategory c)
    {
        // Matching is by MetadataKey alone, not by category instance.
        return InsistedCategories.All(d => d.MetadataKey != c.MetadataKey);
    }

    private void EnableDisableSelectedCategories()
    {
        _ViewModel.EnableDisableSelectedCategories(_Rows, _AllCategories);
    }

    private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
    {
        if (sender is DataGrid grid && grid.CurrentColumn != null)
        {
            // Moving to any cell puts it straight into edit mode.
            DataGrid.EditCell(grid.CurrentCell.Item, grid.CurrentColumn.DisplayIndex);
        }
    }

    private void DataGrid_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            //If we are in a dialog hit the affirmative button
            var root = this.GetAncestors().SingleOrDefault(x => x is UserControl { DataContext: IDialogViewModel });
            if (root is UserControl { DataContext: IDialogViewModel vm })
            {
                vm.AffirmativeCommand.Execute(null);
            }
        }

        // In a read-only text box, Ctrl+C still reaches the box so copying works and Tab still
        // moves focus. Every other key is marked handled.
        if (sender is TextBox tb && tb.IsReadOnly && e.Key != Key.Tab)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                return;
            }
            else switch (e.Key)
            {
                case Key.Back:
                case Key.F2:
                case Key.Left:
                case Key.Right:

                default:
                    e.Handled = true;
                    break;
            }
        }
    }
}
