/*
 * Holds a node and two text-entered stabilization settings for a dialog; each setting must parse
 * as an integer within its range, and errors are reported through data-error notification.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs.Nodes
{
    public partial class StabilizeSettingsViewModel : DialogViewModel
    {
        [ObservableProperty]
        public partial INode? Node { get; set; }

        /// <summary>
        /// Kept as a string so any typed text can be held and flagged; valid values run from 1 to
        /// 10 inclusive.
        /// </summary>
        [ObservableProperty]
        [NotifyDataErrorInfo]
        [IntegerValidation]
        [Range(1, 10)]
        public partial string Shakiness { get; set; } = string.Empty;

        /// <summary>
        /// Valid values run from 0 to 100 inclusive.
        /// </summary>
        [ObservableProperty]
        [NotifyDataErrorInfo]
        [IntegerValidation]
        [Range(0, 100)]
        public partial string Smoothing { get; set; } = string.Empty;

        public StabilizeSettingsViewModel(IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher) { }
    }
}
