namespace INPUT.ViewModels.Mapping;

using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

public partial class EditNodeDateDialogViewModel : DialogViewModel
{
  /// <summary>
  /// Reference the <see cref="DateTime"/> value from the <see cref="BaseInputNode"/>
  /// </summary>
  [ObservableProperty, NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
  private DateTime? _DateTime;

  /// <summary>
  /// Stays null until LoadNode runs, so OnAffirmative checks for null before writing.
  /// </summary>
  private BaseInputNode _InputNode;

  public EditNodeDateDialogViewModel(IMessenger? messenger, IDispatcher? dispatcher)
    : base(messenger, dispatcher) { }

  public void LoadNode(BaseInputNode inputNode)
  {
    _InputNode = inputNode;

    /* Set the DateTime value to either the file date
     *  time or the original DateTime value */
    DateTime = inputNode.NodeMetadata.GetFileDateTime()
      ?? inputNode.NodeMetadata.GetOriginalDateTime();
  }

  /// <summary>
  /// The affirmative action is offered only while a date is set; the DateTime property notifies
  /// this check on every change.
  /// </summary>
  protected override bool CanExecuteAffirmative()
    => DateTime != null;

  protected override void OnAffirmative()
  {
    // If LoadNode was never called there is no node to write to, and the dialog is left open.
    if (_InputNode is null) return;

    _InputNode.NodeMetadata.SetFileDateTime(DateTime);

    base.OnAffirmative();
  }
}
