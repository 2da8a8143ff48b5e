/*
 * Keeps a transcript view in step with playback and runs a word search over it. Setting
 * CurrentFrame finds the matching word in TranscriptWords by a binary search on start time.
 * Setting SearchText rebuilds SearchResults from the word-type elements. The next and previous
 * commands move CurrentSelectedSearchResult through those results with wrap-around, set
 * CurrentWord a few words earlier, and send a seek message through the Messenger. Both lookups
 * need TranscriptWords set first, and the frame lookup also needs it sorted by start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Velopack.NuGet;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using CommunityToolkit.Mvvm.Input;
using Velopack;
using Telerik.Windows.Documents.Extensions;
using IValidatableObject = System.ComponentModel.DataAnnotations.IValidatableObject;
using Norderio.Partner.Api.Client.Transcription.Model;
using INPUT.ViewModels.Nodes;
using Microsoft.Win32;
using ControlzEx.Standard;
using Telerik.Windows.Controls.RichTextBoxUI;
using INPUT.Lib.Models.Framing;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Messages;
using Microsoft.Extensions.Primitives;
using CommunityToolkit.Mvvm.Messaging;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Transcripts
{
    public partial class TranscriptViewModel : ObservableRecipient
    {
        private readonly IDispatcher _Dispatcher;

        public TranscriptViewModel(IDispatcher dispatcher)
        {
            ArgumentNullException.ThrowIfNull(dispatcher);
            _Dispatcher = dispatcher;
        }

        [ObservableProperty]
        public partial string? SearchText { get; set; } = null!;
        private bool NextOccurrenceCanExecute()
        {
            // Both navigation commands share this check. It is false when TranscriptWords or
            // SearchText is null or empty, because a lifted comparison against null yields false.
            return TranscriptWords?.Count() > 0 && SearchText?.Length > 0;
        }

        [RelayCommand(CanExecute = "NextOccurrenceCanExecute")]
        private void PreviousOccurrence()
        {
            // Navigation does nothing while CurrentSelectedSearchResult is null.
            if (CurrentSelectedSearchResult is not null && SearchResults.Count > 0)
            {
                int searchResultIndex = SearchResults.IndexOf(CurrentSelectedSearchResult);
                // Adding Count before the modulo keeps the index non-negative. With 4 results at
                // index 0, (0 - 1 + 4) % 4 = 3, so it wraps to the last result.
                CurrentSelectedSearchResult = SearchResults[((searchResultIndex - 1) + SearchResults.Count) % SearchResults.Count];

                SetCurrentWordBeforeSearchResult();
            }
        }
        [RelayCommand(CanExecute = "NextOccurrenceCanExecute")]
        private void NextOccurrence()
        {
            if (CurrentSelectedSearchResult is not null && SearchResults.Count > 0)
            {
                int searchResultIndex = SearchResults.IndexOf(CurrentSelectedSearchResult);
                // With 4 results at index 3, (3 + 1) % 4 = 0, so it wraps to the first. If the
                // current result is not in the list, IndexOf gives -1 and this also lands on 0.
                CurrentSelectedSearchResult = SearchResults[(searchResultIndex + 1) % SearchResults.Count];

                SetCurrentWordBeforeSearchResult();
            }
        }

        private void SetCurrentWordBeforeSearchResult(int offset = 5)
        {
            if (CurrentSelectedSearchResult is not null && TranscriptWords is not null)
            {
                // Setting the currentword to 5 values before the search result (so that there's context before the match when you search)
                int beforeCurrentWordIndex = TranscriptWords.IndexOf(CurrentSelectedSearchResult);
                // The index is clamped at zero. A match at index 3 gives 3 - 5 = -2, which becomes
                // word 0, while a match at index 20 gives word 15.
                CurrentWord = TranscriptWords[(beforeCurrentWordIndex - offset) < 0 ? 0 : beforeCurrentWordIndex - offset];
                // TStart is read as seconds for the seek position.
                SeekToPositionMessage message = new(TimeSpan.FromSeconds(CurrentWord.TStart));
                Messenger.Send(message);
            }
        }

        [NotifyCanExecuteChangedFor(nameof(NextOccurrenceCommand))]
        [NotifyCanExecuteChangedFor(nameof(PreviousOccurrenceCommand))]
        [ObservableProperty]
        public partial List<NorderioElement> SearchResults { get; set; } = [];

        [ObservableProperty]
        public partial Frame? CurrentFrame { get; set; } = null!;

        [ObservableProperty]
        public partial BaseInputNode? CurrentNode { get; set; } = null!;

        [ObservableProperty]
        public partial NorderioElement? CurrentWord { get; set; } = null!;

        [ObservableProperty]
        public partial NorderioElement? CurrentSelectedSearchResult { get; set; } = null!;

        partial void OnCurrentFrameChanged(Frame? value)
        {
            double? framePosition = value?.AdjustedTimePosition;

            if (framePosition is not null && TranscriptWords is not null && TranscriptWords.Count != 0)
            {
                // The probe element only needs TStart, since the comparer orders by time.
                NorderioElement cur = new(default(NorderioElement.TypeEnum), string.Empty, false, 0, 0, 0)
                {
                    TStart = framePosition.Value
                };
                // BinarySearch assumes TranscriptWords is sorted by start time under
                // NorderioElementTimeComparer; an unsorted list gives an arbitrary word.
                int index = TranscriptWords.BinarySearch(cur, NorderioElementTimeComparer.Instance);
                // An exact start-time match keeps its index. Otherwise the complement points to
                // the first word starting later. With starts 0, 2, 4 and position 3, this gives
                // index 2.
                if (index < 0)
                {
                    // When a value is not found, BinarySearch returns the bitwise complement (~) of the index where it should be inserted.
                    // This ensures the list stays sorted.
                    index = ~index;

                    // Clamp search to last index
                    if (index >= TranscriptWords.Count)
                    {
                        // A position past the last start gives index Count, which is clamped to
                        // the final word.
                        index = TranscriptWords.Count - 1;
                    }
                }

                this.CurrentWord = TranscriptWords![index];
            }
        }

        [ObservableProperty]
        public partial List<NorderioElement>? TranscriptWords { get; set; } = null!;

        partial void OnSearchTextChanged(string? value)
        {
            if(value is not null)
            {
                // Only Word-type elements are searched, so other element types never appear in
                // results.
                var scripts = TranscriptWords?.Where(w => w.Type == NorderioElement.TypeEnum.Word);
                // When TranscriptWords is null, SearchResults keeps its previous contents.
                if(scripts is not null)
                {
                    // This is a case-insensitive substring match on the trimmed text.
                    // Whitespace-only text trims to empty and matches every word.
                    SearchResults = scripts.Where(w => w.Value!.Contains(value.Trim(), StringComparison.InvariantCultureIgnoreCase)).ToList();
                    NextOccurrenceCommand.NotifyCanExecuteChanged();
                    PreviousOccurrenceCommand.NotifyCanExecuteChanged();
                }
            }
            else
            {
                // Clearing the results makes the navigation commands unable to run.
                SearchResults = [];
                NextOccurrenceCommand.NotifyCanExecuteChanged();
                PreviousOccurrenceCommand.NotifyCanExecuteChanged();
            }
        }
    }
}
