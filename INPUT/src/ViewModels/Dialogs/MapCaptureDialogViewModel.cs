/*
 * Backs a map capture dialog whose metadata must pass validation before it can be confirmed. The
 * constructor builds a fixed list of insisted categories from the provider's built-in ones and
 * subscribes to metadata updates. It then validates once, so errors show before the user edits
 * anything. Each later update revalidates the Metadata property, and the affirmative action goes
 * ahead only while HasErrors is false.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Lib.NodeData;
using INPUT.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.ViewModels.Dialogs;

public class MapCaptureDialogViewModel : DialogViewModel
{
    [RequiredMetadata("12CEAC64-75CD-4004-818F-E19D0387C6C0")]
    public Metadata Metadata { get; } = new Metadata();

    public IList<MetadataCategory> InsistedCategories { get; }

    public MapCaptureDialogViewModel(IMessenger messenger, IDispatcher dispatcher, INodeMetadataCategoriesProvider categoryProvider) : base(messenger, dispatcher)
    {
        // The list keeps the provider's order, not the key array's order. Every entry is included,
        // and the incident location and its timestamp are not editable.
        InsistedCategories = [.. categoryProvider.GetBuiltInCategories().Where(x => InsistedMetadataKeys.Contains(x.MetadataKey)).Select(c => new MetadataCategory(c.DisplayName, c.MetadataKey) { IsIncluded = true, AllowEditing = c.MetadataKey != AppMetadataDefinition.IncidentLocationMetadataKeyString && c.MetadataKey != AppMetadataDefinition.IncidentLocationTimestampMetadataKeyString, CanDelete = c.CanDelete, Editor = c.Editor })];
        this.Metadata.Updated += Metadata_Updated;
        this.ValidateAllProperties();
    }
    private void Metadata_Updated(object sender, ReadOnlyMemory<string> eventArgs)
    {
        this.ValidateProperty(this.Metadata, nameof(this.Metadata));
    }

    protected override void OnAffirmative()
    {
        if (this.CanExecuteAffirmative())
        {
            base.OnAffirmative();
        }
    }
    protected override bool CanExecuteAffirmative()
    {
        return !this.HasErrors;
    }
    /// <summary>
    /// Being static, this is initialized before any constructor reads it.
    /// </summary>
    private static string[] InsistedMetadataKeys
    {
        get;
    }
    =
    [
        AppMetadataDefinition.CaseNumberMetadataKeyString,
        AppMetadataDefinition.IncidentNameMetadataKeyString,
        AppMetadataDefinition.IncidentLocationTimestampMetadataKeyString,
        AppMetadataDefinition.IncidentLocationMetadataKeyString,
        AppMetadataDefinition.DepartmentMetadataKeyString,
    ];
}
