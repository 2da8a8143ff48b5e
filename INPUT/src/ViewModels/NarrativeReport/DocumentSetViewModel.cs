/*
 * Tracks the open narrative report documents and which one is current, keeping at least one
 * document in the set. ResetDefault runs at construction and on project load, replacing everything
 * with one fresh view model from the factory. Open reuses or creates a document for a report, then
 * drops documents with no report. Closing a document or removing an input picks a remaining
 * document, or resets when none remain.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Collections;
using INPUT.Lib.Extensions;

namespace INPUT.ViewModels.NarrativeReport {

    public partial class DocumentSetViewModel : ObservableRecipient, IRecipient<ProjectLoadedMessage>,  IRecipient<InputRemovedMessage> {
        private readonly Func <NarrativeReportToolViewModel> _NarrativeReportViewModelFactory;
        /// <summary>
        /// Owned set of open documents; when documents are removed, the change handler clears the
        /// ones that left.
        /// </summary>
        private readonly ConcurrentCollection<NarrativeReportToolViewModel> _Documents = new();

        public DocumentSetViewModel(IServiceProvider serviceProvider, IMessenger? messenger, Func<NarrativeReportToolViewModel> narrativeReportViewModelFactory) : base(messenger) {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            _NarrativeReportViewModelFactory = narrativeReportViewModelFactory ?? throw new ArgumentNullException(nameof(_NarrativeReportViewModelFactory));

            ResetDefault();
            // Subscribed after the first ResetDefault, so the initial fill is not handled here.
            _Documents.CollectionChanged += OnDocumentsCollectionChanged;
            Messenger.RegisterAll(this);
        }

        public IReadOnlyList<NarrativeReportToolViewModel> Documents => _Documents;

        [ObservableProperty]
        private NarrativeReportToolViewModel _Current;

        void IRecipient<ProjectLoadedMessage>.Receive(ProjectLoadedMessage message) => ResetDefault();

        private void OnDocumentsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
            // OldItems is null for additions, so only removals reach Clear.
            foreach (var item in e.OldItems?.OfType<NarrativeReportToolViewModel>() ?? []) {
                item.Clear();
            }
        }

        private void ResetDefault() {
            _Documents.Clear();
            var vm = _NarrativeReportViewModelFactory();
            // Current is set before Add, so Current is never null while the set is rebuilt.
            Current = vm;
            _Documents.Add(vm);
        }

        public void Open(NarrativeReportNode report) {
            NarrativeReportToolViewModel? vm = _Documents.FirstOrDefault(x => x.Report == report);
            if (vm is null) {
                vm = _NarrativeReportViewModelFactory();
                vm.Report = report;
                _Documents.Add(vm);
            }
            Current = vm;
            // Drops the blank default once a real report is open; when report is non-null, vm
            // keeps it and stays current.
            _Documents.RemoveWhere(x => x.Report is null);
        }

        [RelayCommand]
        private void CloseDocument(NarrativeReportToolViewModel viewModel) {
            var idx = _Documents.IndexOf(viewModel);
            if (idx < 0) return;
            _Documents.RemoveAt(idx);
            if (_Documents.Count == 0)
                ResetDefault();
            else if (Current == viewModel)
                Current = _Documents[Math.Min(idx, _Documents.Count - 1)];
        }

        void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage message) {
            // Current is moved to a remaining document, or a fresh default when none remain.
            _Documents.RemoveWhere(x => x.Report == message.Node);
            if (_Documents.Count == 0)
                ResetDefault();
            else if (!_Documents.Contains(Current))
                Current = _Documents[0];
        }

    }
}
