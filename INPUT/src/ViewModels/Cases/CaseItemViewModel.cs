using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System;

namespace INPUT.ViewModels.Cases
{
    /// <summary>
    /// Represents an item in a collection of cases.
    /// </summary>
    public abstract partial class CaseItemViewModel : ObservableObject
    {
        [ObservableProperty]
        private string? _Name;

        [ObservableProperty]
        private long? _Size;

        private bool? _IsChecked = false;
        /// <summary>
        /// The stored field is used only by the base getter and setter; folders derive the value
        /// instead.
        /// </summary>
        public bool? IsChecked
        {
            get => GetChecked();
            // Compares against the computed state, so the callback runs, and the message is sent,
            // only when the value differs.
            set => SetProperty(GetChecked(), value, v =>
            {
                // IsChecked has actually changed. Update the value
                SetChecked(v);

                // Notify listeners that this item's checked state has changed
                Messenger.Send(new CaseItemCheckedChangedMessage(this));
            });
        }

        /// <summary>
        /// Invoked when the IsChecked property needs an up-to-date value.
        /// </summary>
        /// <returns>The current checked state.</returns>
        protected virtual bool? GetChecked() => _IsChecked;

        /// <summary>
        /// Invoked when the user has changed the IsChecked value.
        /// </summary>
        /// <param name="value">The new checked state.</param>
        protected virtual void SetChecked(bool? value) => _IsChecked = value;

        [ObservableProperty]
        private bool? _IsDownloaded = false;

        /// <summary>
        /// The item's display state; items are made visible once their case has loaded.
        /// </summary>
        public CaseItemState State { get; } = new();

        protected IMessenger Messenger { get; }
        /// <summary>
        /// Every item needs a messenger because each change of IsChecked is broadcast through it.
        /// </summary>
        protected CaseItemViewModel(IMessenger messenger)
        {
            ArgumentNullException.ThrowIfNull(messenger);
            Messenger = messenger;
        }
    }

    public partial class CaseItemState : ObservableObject
    {
        [ObservableProperty]
        private bool _IsVisible;
    }

    /// <summary>
    /// Carries the item whose state changed; receivers recompute their own state.
    /// </summary>
    public record CaseItemCheckedChangedMessage(CaseItemViewModel Item);
}
