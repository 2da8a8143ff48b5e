using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using System.Drawing.Imaging;
using Telerik.Windows.Diagrams.Core;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
namespace INPUT.ViewModels.Tabs.Tools;
 
public partial class NarrativeReportToolViewModel : ObservableRecipient, IRecipient<InputRemovedMessage>, IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
{
	/// <summary>
	/// Generated as a bindable DocumentManager property; setting it raises change notification for
	/// the view.
	/// </summary>
	[ObservableProperty] 
	private IRadDocumentManager _DocumentManager;

	/// <summary>
	/// Changing this flag re-queries RefreshThumbnailsCommand's CanExecute, so bound buttons enable
	/// or disable with it.
	/// </summary>
	[ObservableProperty]
	[NotifyCanExecuteChangedFor(nameof(RefreshThumbnailsCommand))]
	private bool _ShouldRefreshThumbnails;

	[ObservableProperty]
	private bool _IsDrawing;

	[ObservableProperty]
	private CapType _ArrowSourceCapType;

	[ObservableProperty]
	private bool _SynchronizeArrowSizes;

	/// <summary>
	/// Fixed gap of 48 between placed images, in the same units as the layout that uses it.
	/// </summary>
	private const int ImageSpacing = 48;

	[ObservableProperty]
	private double _ArrowSourceCapSize;

	[ObservableProperty]
	private double _ArrowTargetCapSize;

	[ObservableProperty]
	private CapType _ArrowTargetCapType;

	[ObservableProperty]
	private System.Windows.Media.SolidColorBrush _ShapeBackgroundBrush;

	[ObservableProperty]
	private System.Windows.Media.SolidColorBrush _ArrowBackgroundBrush;

	/// <summary>
	/// Exposed as a command rather than a method so the view can bind to it and disable it while
	/// ShouldRefreshThumbnails is false.
	/// </summary>
	public IAsyncRelayCommand RefreshThumbnailsCommand { get; }
}
