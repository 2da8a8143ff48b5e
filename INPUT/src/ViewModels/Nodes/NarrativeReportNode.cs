/*
 * View model for a report node holding a DOCX document as bytes, diagram data, image or video
 * assets and appended PDFs, saved through Newtonsoft.Json attributes. Changing the DOCX or diagram
 * data clears the cached preview path and sends a ProjectItemChangedMessage. As an
 * InputRemovedMessage recipient it drops appended PDF references to the removed node.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;

using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.ReportAssets;

using INPUT.Messages;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Dialogs.Settings;
using INPUT.ViewModels.NarrativeReport;

namespace INPUT.ViewModels.Nodes;

public partial class NarrativeReportNode : BaseInputNode, IRecipient<InputRemovedMessage>
{
	/// <summary>
	/// Set to null whenever DocxData or DiagramData changes.
	/// </summary>
	public string? PdfPreviewPath { get; set; }

	public bool IsEditorDirty { get; set; }

	[ ObservableProperty ]
	[ JsonProperty( "DocxData" ) ]
	private IList<byte> _DocxData = Array.Empty<byte>();

	[ ObservableProperty ]
	[ JsonProperty( "DiagramData" ) ]
	private string? _DiagramData;

	[ JsonProperty( "ImageVideoAssets" ) ]
	public IList<ImageVideoAssets> ImageVideoAssets { get; set; } = [ ];

	/// <summary>
	/// Replace makes deserialization assign a fresh list rather than adding loaded items to the
	/// default one that holds the placeholder.
	/// </summary>
	[ JsonProperty( "AppendedPdfs", ObjectCreationHandling = ObjectCreationHandling.Replace ) ]
	public IList<ExternalPdf> AppendedPdfs { get; init; } = new ObservableCollection<ExternalPdf> { ExternalPdf.Placeholder };

	public override NodeDataTypes OutputTypes
	{
		get => NodeDataTypes.ReportData;
	}

	public override Boolean SupportsDiagram => false;

	[ JsonConstructor ]
	public NarrativeReportNode() : this( WeakReferenceMessenger.Default )
	{ }

	public NarrativeReportNode( IMessenger messenger ) : base( messenger )
	{ }

	protected override DialogViewModel GetDialogViewModel( NodeSettingsTab selected )
	{
		NarrativeReportNodeSettingsViewModel settingsModel = Locator.GetRequiredService<NarrativeReportNodeSettingsViewModel>();
		settingsModel.Node = this;
		settingsModel.Selected = selected;
		return settingsModel;
	}

	protected override INodeData CreateData()
	{
		return new NarrativeReportNodeData( this );
	}

	partial void OnDocxDataChanged( IList<Byte> value )
	{
		this.PdfPreviewPath = null;
		this.Messenger.Send( new ProjectItemChangedMessage() );
	}

	partial void OnDiagramDataChanged( String? value )
	{
		this.PdfPreviewPath = null;
		this.Messenger.Send( new ProjectItemChangedMessage() );
	}
	
	private record NarrativeReportNodeData( Object Source ) : INodeData
	{
		/// <summary>
		/// Uses the record's generated equality, so two data objects match when their Source values
		/// are equal.
		/// </summary>
		public Boolean Equals( INodeData? other ) => other is NarrativeReportNodeData data && this.Equals( data );
	}

	public void Receive( InputRemovedMessage message )
	{
		// ToList collects matches before removal so the collection is not changed while it is
		// being enumerated; only PdfNodeReference entries whose Node is the removed node are
		// dropped.
		this.AppendedPdfs.Where( x => x is PdfNodeReference { Node: not null } reference && reference.Node == message.Node ).ToList().ForEach( x => this.AppendedPdfs.Remove( x ) );
	}
}
