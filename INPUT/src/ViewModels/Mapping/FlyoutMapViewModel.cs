/*
 * Keeps this map view model tied to one node: loading a node subscribes to its metadata Updated
 * event, and each update reloads the map from that node. Save writes the map's values back to the
 * node, and Dispose drops the subscription.
 */
namespace INPUT.ViewModels.Mapping;

using System;
using System.Threading.Tasks;
using Microsoft.FeatureManagement;
using INPUT.Lib.FileList;
using INPUT.ViewModels.Nodes;

public sealed class FlyoutMapViewModel : MapViewModel, IDisposable
{
  private bool _Disposed;

  public FlyoutMapViewModel(IFeatureManager featureManager,
    ITimeZoneProvider timeZoneProvider)
    : base(featureManager, timeZoneProvider) { }

  private BaseInputNode? Node { get; set; }

  private void NodeMetadataUpdated(object? sender, ReadOnlyMemory<string> e)
  {
    if (Node is not null)
    {
      // The handler is detached while the map reloads so that an Updated raised during the reload
      // does not re-enter it.
      Node.NodeMetadata.Updated -= NodeMetadataUpdated;

      base.LoadFromNode(Node);

      Node.NodeMetadata.Updated += NodeMetadataUpdated;
    }
  }

  public override Task LoadFromNode(BaseInputNode value)
  {
    // Detach from the previous node first so its updates stop reloading this map.
    if (Node is not null) Node.NodeMetadata.Updated -= NodeMetadataUpdated;

    Node = value;

    if (Node is not null) Node.NodeMetadata.Updated += NodeMetadataUpdated;

    return base.LoadFromNode(value);
  }

  public void Cancel()
  {
  }

  public void Save()
  {
    // Set the updated values to the Node value
    if (Node != null)
    {
      // Detached while applying, so writing our own values does not trigger a reload.
      Node.NodeMetadata.Updated -= NodeMetadataUpdated;

      ApplyToNode(Node);

      Node.NodeMetadata.Updated += NodeMetadataUpdated;
    }
  }

  public void Dispose()
  {
    // Guards against a second Dispose call.
    if (_Disposed is false)
    {
      if (Node is not null)
        Node.NodeMetadata.Updated -= NodeMetadataUpdated;

      _Disposed = true;
    }
  }
}
