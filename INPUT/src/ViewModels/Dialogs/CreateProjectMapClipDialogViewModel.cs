/*
 * Builds a fixed list of metadata categories from the provider's built-in ones and keeps the
 * Metadata object validated as it changes. The constructor first builds the category list, then
 * subscribes to Metadata updates, then runs a full validation. The affirmative action is passed on
 * to the base dialog only when validation allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Models;

namespace INPUT.ViewModels.Dialogs;

public class CreateProjectMapClipDialogViewModel : DialogViewModel
{
    private static string[] InsistedMetadataKeys { get; } = [
        MetadataKey.Comments, MetadataKey.Location, MetadataKey.Date, MetadataKey.Time, MetadataKey.Title
    ];

    [RequiredMetadata(new[] { "12CEAC64-75CD-4004-818F-E19D0387C6C0" })]
    public Metadata Metadata { get; } = new();

    public CreateProjectMapClipDialogViewModel(
        IMessenger messenger,
        IDispatcher dispatcher,
        INodeMetadataCategoriesProvider categoryProvider)
        : base(messenger, dispatcher)
    {
        // Keeps only the built-in categories whose key is in InsistedMetadataKeys and copies each
        // one into a new MetadataCategory marked as included. Each copy keeps CanDelete and Editor
        // from its source, and editing is turned off for the EvidenceId key and one other fixed
        // key.
        InsistedCategories = [.. categoryProvider
            .GetBuiltInCategories()
            .Where(x => InsistedMetadataKeys.Contains(x.MetadataKey))
            .Select(c => new MetadataCategory(c.DisplayName, c.MetadataKey)
            {
                IsIncluded = true,
                CanDelete = c.CanDelete,
                AllowEditing = c.MetadataKey is not MetadataKey.EvidenceId
                                             and not "1a76b8ee-a642-4bbb-bd71-0d9506fec6c2",
                Editor = c.Editor
            })];
        Metadata.Updated += Metadata_Updated;
        // Validating right after subscribing means errors for an empty Metadata are already
        // reported before the first edit.
        ValidateAllProperties();
    }

    public IList<MetadataCategory> InsistedCategories { get; }

    private void Metadata_Updated(object? sender, ReadOnlyMemory<string> eventArgs)
    {
        ValidateProperty(Metadata, nameof(Metadata));
    }

    protected override void OnAffirmative()
    {
        // When CanExecuteAffirmative returns false, the call does nothing and the dialog stays
        // open.
        if (CanExecuteAffirmative())
        {
            base.OnAffirmative();
        }
    }
}
