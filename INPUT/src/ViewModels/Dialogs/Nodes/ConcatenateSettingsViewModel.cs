/*
 * Backs a concatenate node's settings dialog. It copies the node's ordered inputs and gap options
 * and starts loading metadata for the file inputs feeding the node. It then reports whether the
 * gaps between consecutive inputs are valid, recomputing this after loading finishes and on each
 * list change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;
using Norderio.Ffmpeg.Filters;
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Dialogs.Nodes
{
    public partial class ConcatenateSettingsViewModel : DialogViewModel, INodeDialogViewModel
    {
        public ConcatenateSettingsViewModel(ConcatenateNode node, IMessenger messenger, IDispatcher dispatcher, 
            ITimeZoneProvider timeZoneProvider, IFileLoader fileLoader) : base(messenger, dispatcher)
        {
            Node = node ?? throw new ArgumentNullException(nameof(node));
            TimeZoneProvider = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
            FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));

            // Items are added before the change handler is attached below, so this copy does not
            // trigger a gap check.
            OrderedItems.AddRange(node.OrderedItems);
            _ = LoadMetadata(node);

            HoldGapFrames = node.HoldGapFrames;
            OrderedItems.CollectionChanged += OnCollectionChanged;
            MaintainGapDateTime = node.MaintainGapDateTime;
        }

        /// <summary>
        /// The constructor does not await this, so AreGapsValid can change after the dialog opens;
        /// with ConfigureAwait(false), that assignment may run on a thread-pool thread.
        /// </summary>
        private async Task LoadMetadata(ConcatenateNode node)
        {

            var nodePaths = node.GetNodePaths().SelectMany(x => x);
            var fileNodes = nodePaths.OfType<FileInputNode>().Distinct();
            var fileInputs = fileNodes.Select(x => x.GetData()).OfType<FileInputNodeData>();
            // Only inputs with no streams and a load status of None or SuccessDeferredLoad are
            // loaded; Distinct keeps a file node reached by several paths from loading twice.
            var metadataTasks = fileInputs.Where(x => 
                x != null && x.Streams != null && x.Streams.Count == 0 && (x.MetadataLoadStatus == MetadataLoadStatus.None || x.MetadataLoadStatus == MetadataLoadStatus.SuccessDeferredLoad))
                .Select(LoadFileMetadata);
            await Task.WhenAll(metadataTasks).ConfigureAwait(false);
            AreGapsValid = CheckGaps();
        }

        private ITimeZoneProvider TimeZoneProvider { get; }
        private IFileLoader FileLoader { get; }
        public ConcatenateNode Node { get; }
        INode INodeDialogViewModel.Node => Node;

        private bool? _AreGapsValid;
        public bool? AreGapsValid
        {
            // A null field means not yet computed; the first read fills it without raising a
            // change notification.
            get => _AreGapsValid ?? (_AreGapsValid = CheckGaps());
            private set
            {
                SetProperty(ref _AreGapsValid, value);
            }
        }

        public ConcurrentCollection<OrderedInput> OrderedItems { get; } = new ConcurrentCollection<OrderedInput>(null);

        [ObservableProperty]
        private bool _MaintainGapDateTime;

        [ObservableProperty]
        private bool _HoldGapFrames;

        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            AreGapsValid = CheckGaps();
        }

        private bool CheckGaps()
        {
            var graphs = Node.Graphs.ToList();
            // With no inputs or no graphs there is nothing to compare, so the gaps count as valid.
            if(OrderedItems.Count == 0 || graphs.Count == 0)
            {
                return true;
            }
            // Each item selects its graph by NodePathIndex and takes its first root item; null
            // roots or data are dropped by OfType.
            var nodes = OrderedItems.Select(x => graphs[x.NodePathIndex].GetRootItems().FirstOrDefault());
            // Any negative gap fails the check; for example, gaps of 3 s and -2 s give false.
            return nodes.Select(x => x?.GetData()).OfType<INodeData>().ToList()
                .CalculateGapTimes(TimeZoneProvider)
                .All(x => x.TotalSeconds >= 0);
        }

        private Task LoadFileMetadata(FileInputNodeData x)
        {
            return FileLoader.LoadNodeData([x]);
        }
    }
}
