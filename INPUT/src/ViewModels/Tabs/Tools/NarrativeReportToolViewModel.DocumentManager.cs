/*
 * Adds one observable slot holding an IRadDocumentManager to the narrative report tool view model,
 * so bindings on it are told whenever the manager object is swapped.
 */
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
	/// The toolkit's source generator turns this field into a public DocumentManager property; its
	/// setter raises PropertyChanging and PropertyChanged only when the new value differs from the
	/// current one.
	/// </summary>
	[ObservableProperty] 
	private IRadDocumentManager _DocumentManager;
}
