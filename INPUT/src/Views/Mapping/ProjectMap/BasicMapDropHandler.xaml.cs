/*
 * Decides whether file-list drags may land on the project map and turns each accepted drop into
 * messages. A feature-flag check starts in the constructor and finishes later, storing its result
 * in a field. DragOver reads that field to set the drag effect and to update the floating drag
 * preview's hint text. Drop sends one message per dropped node through the messenger.
 */
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using INPUT.Controls.FileList;
using INPUT.Lib;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.ViewModels.Nodes;

using Microsoft.Extensions.Logging;

using System;
using System.Linq;
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap
{
    /// <summary>
    /// A basic drop handler that allows dragging of media nodes onto a map.
    /// Accepts dropping by sending a <see cref="FileDroppedOnMapMessage"/> instance.
    /// </summary>
    public class BasicMapDropHandler : DefaultDropHandler, IDropTarget
    {
        /// <summary>
        /// Shared instance whose services all come from the locator when the type is first used.
        /// </summary>
        static public IDropTarget DropTarget { get; } = new BasicMapDropHandler();

        private readonly IMessenger _Messenger;
        private readonly ILocalizer _Localizer;
        private readonly Microsoft.FeatureManagement.IFeatureManager _FeatureManager;
        private readonly ILogger _Logger;
        /// <summary>
        /// Stays false until the asynchronous check finishes, so drags made before then are
        /// rejected.
        /// </summary>
        private bool _IsFullAppFeatureEnabled = false;

        public BasicMapDropHandler(
            IMessenger messenger = null,
            ILocalizer localizer = null,
            Microsoft.FeatureManagement.IFeatureManager featureManager = null,
            ILogger logger = null)
        {
            _Messenger = messenger ?? Locator.GetRequiredService<IMessenger>();
            _Localizer = localizer ?? Locator.GetRequiredService<ILocalizer>();
            _FeatureManager = featureManager ?? Locator.GetRequiredService<Microsoft.FeatureManagement.IFeatureManager>();
            _Logger = logger ?? Locator.GetRequiredService<ILogger<BasicMapDropHandler>>();

            // Not awaited: the constructor returns before the flag is known.
            InitializeFeatureDependenciesAsync();
        }

        private async void InitializeFeatureDependenciesAsync()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context before the field is
                // written.
                this._IsFullAppFeatureEnabled = await _FeatureManager.IsEnabledAsync(Feature.RequireFullApp).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // On failure the flag keeps its false value, so every later drag is rejected.
                _Logger.LogError(ex, nameof(BasicMapDropHandler));
            }
        }

        public override void DragOver(IDropInfo dropInfo)
        {
            if (!_IsFullAppFeatureEnabled)
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }
            // Other data types keep whatever effect the caller already set.
            if (dropInfo.Data is FileListDraggedData)
            {
                dropInfo.Effects = DragDropEffects.Copy;
            }

            var dragPreview = DragPreviewContentControl.Current;

            if (dragPreview is not null)
            {
                // The preview mirrors the chosen effect: Copy shows the localized drop hint, None
                // clears it.
                dragPreview.IsDropPossible = dropInfo.Effects is not DragDropEffects.None;
                dragPreview.DropActionText = dropInfo.Effects is not DragDropEffects.None
                    ? _Localizer.GetString(LocalizationKey.ProjectMap_DropFileOnMap)
                    : null;
            }
        }

        public override void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.Data is FileListDraggedData data)
            {
                // Nodes that are not BaseInputNode are skipped; each remaining node gets its own
                // message carrying the same drop position.
                foreach (var node in data.Nodes.OfType<BaseInputNode>())
                {
                    var message = new FileDroppedOnMapMessage(node, dropInfo.DropPosition);
                    _Messenger.Send(message);
                }
            }
        }
    }
}
