/*
 * Holds the search form's state (free text, id, title, the subclip and marker flags, a date range
 * and the metadata rows) and broadcasts it as a SearchFilterChangedMessage through the messenger.
 * Every field's generated change hook and the metadata view model's OnMetadataChanged event lead
 * to OnSearchFilterChanged, which builds a SearchFilter only while IsFiltered is true and
 * otherwise sends null. The save-to-playlist command reads the file list's filtered groups and
 * re-checks whether it can run each time a FilteredGroupsChanged message arrives.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Playlists;
using System;
using System.Linq;

namespace INPUT.ViewModels
{
	public partial class SearchFilterViewModel : ObservableObject,
		IRecipient<FilteredGroupsChanged>
	{
		public MetadataFilterViewModel MetadataFilterViewModel { get; }

		private IMessenger Messenger { get; }
		/// <summary>
		/// Resolved on first use, which happens in the save command's checks.
		/// </summary>
		private Lazy<IFileList> FileList { get; }

		public SearchFilterViewModel(MetadataFilterViewModel filterViewModel, IMessenger messenger, Lazy<IFileList> fileList)
		{
			if (filterViewModel == null) throw new ArgumentNullException(nameof(filterViewModel));
			this.MetadataFilterViewModel = filterViewModel;
			if (messenger == null) throw new ArgumentNullException(nameof(messenger));
			this.Messenger = messenger;
			if (fileList == null) throw new ArgumentNullException(nameof(fileList));
			this.FileList = fileList;

			this.MetadataFilterViewModel.OnMetadataChanged += OnMetadataChanged;

			// Subscribe to messages
			messenger.RegisterAll(this);
		}

		private void OnMetadataChanged(object sender, EventArgs e)
		{
			// Metadata edits bypass the generated setters, so the IsFiltered change is raised by
			// hand before the filter is sent.
			OnPropertyChanged(nameof(IsFiltered));
			OnSearchFilterChanged();
		}

		private void OnSearchFilterChanged()
		{
			// Null tells recipients no filter is active, for example after Clear leaves every
			// field empty.
			SearchFilter? searchFilter = IsFiltered ? GetSearchFilter() : null;
			Messenger.Send<SearchFilterChangedMessage>(new SearchFilterChangedMessage(searchFilter));
		}

		/// <summary>
		/// True when at least one child node exists across all filtered groups; groups with no
		/// children count as nothing to save.
		/// </summary>
		private bool CanExecute_SaveToPlaylist() => FileList.Value.FilterFileGroups.SelectMany(g => g.Children).Any();

		[RelayCommand(CanExecute = nameof(CanExecute_SaveToPlaylist))]
		public void SaveToPlaylist()
		{
			var searchFilterNodes = FileList.Value.FilterFileGroups.SelectMany(g => g.Children);
			Messenger.Send<ConfirmAddItemsToPlaylist>(new ConfirmAddItemsToPlaylist(searchFilterNodes));
		}

		void IRecipient<FilteredGroupsChanged>.Receive(FilteredGroupsChanged message)
		{
			// This message is the only trigger that makes the command re-query
			// CanExecute_SaveToPlaylist.
			SaveToPlaylistCommand.NotifyCanExecuteChanged();
		}

		#region Basic search fields

		/// <summary>
		/// Each field below raises IsFiltered, and its partial On...Changed hook resends the
		/// filter.
		/// </summary>
		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered))]
		private string? _searchText;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered))]
		private string? _id;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered))]
		private string? _title;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered))]
		private bool _subclips = false;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered))]
		private bool _markers = false;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered)), NotifyCanExecuteChangedFor(nameof(ClearStartCommand))]
		private DateTime? _startDate;

		[ObservableProperty, NotifyPropertyChangedFor(nameof(IsFiltered)), NotifyCanExecuteChangedFor(nameof(ClearEndCommand))]
		private DateTime? _endDate;

		[RelayCommand]
		public void Clear()
		{
			// Each assignment runs its own change hook, so one message is sent per field whose
			// value actually changes.
			Id = null;
			Title = null;
			SearchText = null;
			Subclips = false;
			Markers = false;
			MetadataFilterViewModel.Rows.Clear();
			StartDate = null;
			EndDate = null;
		}


		partial void OnSearchTextChanged(string? value)
		{
			OnSearchFilterChanged();
		}

		partial void OnIdChanged(string? value)
		{
			OnSearchFilterChanged();
		}

		partial void OnTitleChanged(string? value)
		{
			OnSearchFilterChanged();
		}

		partial void OnSubclipsChanged(bool value)
		{
			OnSearchFilterChanged();
		}

		partial void OnMarkersChanged(bool value)
		{
			OnSearchFilterChanged();
		}

		partial void OnStartDateChanged(DateTime? value)
		{
			OnSearchFilterChanged();
		}

		partial void OnEndDateChanged(DateTime? value)
		{
			OnSearchFilterChanged();
		}

		[RelayCommand(CanExecute = nameof(CanClearStart))]
		private void ClearStart()
		{
			StartDate = null;
		}

		[RelayCommand(CanExecute = nameof(CanClearEnd))]
		private void ClearEnd()
		{
			EndDate = null;
		}

		/// <summary>
		/// Empty strings count as unset, and metadata rows are not considered here.
		/// </summary>
		public bool IsFiltered => !string.IsNullOrEmpty(SearchText) || !string.IsNullOrEmpty(Id) || !string.IsNullOrEmpty(Title)
			|| Subclips || Markers || StartDate.HasValue || EndDate.HasValue;

		private bool CanClearStart() => StartDate.HasValue;

		private bool CanClearEnd() => EndDate.HasValue;

		#endregion 

		/// <summary>
		/// Invalid rows become the default tuple (null, null) and are then dropped, as are valid
		/// rows with both parts null; for example a valid ("Genre", "Jazz") row plus an invalid row
		/// yields just [("Genre", "Jazz")]. The Cast only gives the tuple elements their Key and
		/// Value names.
		/// </summary>
		private SearchFilter GetSearchFilter()
		{
			// Transform filter collection from View Model entities to core app entities
			var metadataItems = MetadataFilterViewModel.Rows
				.Select(x => x.IsValid ? (x.MetadataKey, x.Value) : default)
				.Where(x => x.Item1 != null || x.Item2 != null)
				.Cast<(string Key, string? Value)>()
				.ToList();
			return new SearchFilter(SearchText, Id, Title, StartDate, EndDate, Subclips, Markers, metadataItems);
		}
	}
}
