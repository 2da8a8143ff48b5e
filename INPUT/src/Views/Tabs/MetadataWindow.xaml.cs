/*
 * A detachable window reports its closing over an optional messenger. The message says whether the
 * redock button caused the close and which tab was selected.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Tabs
{
    /// <summary>
    /// Interaction logic for MetadataWindow.xaml
    /// </summary>
    public partial class MetadataWindow : Window
    {
        /// <summary>
        /// This is set only in the button handler, just before Close, so it separates a redock from
        /// any other way of closing the window.
        /// </summary>
        private bool _IsRedockButtonClicked;

        public IMessenger Messenger { get; init; }

        public MetadataWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _IsRedockButtonClicked = true;
            Close();
        }

        protected override void OnClosing(global::System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (Messenger is null)
                return;
            // Tab index 1 maps to VideoRedaction; any other index, including -1 with nothing
            // selected, maps to VideoInterrogation.
            Messenger.Send(
                new MetadataWindowIsClosingMessage(
                    IsRedocking: _IsRedockButtonClicked,
                    SelectedFlyout: MetadataWindowTabControl.SelectedIndex == 1 ? OpenedFlyout.VideoRedaction : OpenedFlyout.VideoInterrogation));
        }
    }
}
