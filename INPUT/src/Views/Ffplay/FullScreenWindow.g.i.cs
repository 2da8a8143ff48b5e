#pragma warning disable 1591

namespace INPUT.Views.Ffplay {
    
    
    /// <summary>
    /// FullScreenWindow
    /// </summary>
    public sealed partial class FullScreenWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        public static readonly System.Windows.DependencyProperty MirroredElementProperty = System.Windows.DependencyProperty.RegisterAttached("MirroredElement", typeof(System.Windows.UIElement), typeof(FullScreenWindow), new System.Windows.PropertyMetadata(null));

        public static void SetMirroredElement(System.Windows.DependencyObject element, System.Windows.UIElement value) {
            element.SetValue(MirroredElementProperty, value);
        }

        public static System.Windows.UIElement? GetMirroredElement(System.Windows.DependencyObject element) {
            return ((System.Windows.UIElement?)(element.GetValue(MirroredElementProperty)));
        }
        
        public FullScreenWindow() {
            this.InitializeComponent();
            this.Loaded += this.FullScreenWindow_Loaded;
        }
        
        System.Threading.Timer? _ButtonVisibilityTimer;

        private void FullScreenWindow_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this._ButtonVisibilityTimer = new(_ => this.HideButtons(), null, 2000, int.MaxValue);
        }
        
        void ShowButtons() {
            if (this.Dispatcher.CheckAccess() is false)
            {
                this.Dispatcher.Invoke(this.HideButtons);
                return;
            }
            this.ResetVisibilityTimer();
            System.Windows.VisualStateManager.GoToElementState(this, nameof(ShowButtonsState), true);
        }
        
        void HideButtons() {
            if (this.Dispatcher.CheckAccess() is false)
            {
                this.Dispatcher.Invoke(this.HideButtons);
                return;
            }
            if (this.MouseOverBorder.IsMouseOver is true)
            {
                this.ResetVisibilityTimer();
            }
            else
            {
                System.Windows.VisualStateManager.GoToElementState(this, nameof(HideButtonsState), true);
            }
        }

        void ResetVisibilityTimer() {
            if (this._ButtonVisibilityTimer is null)
            {
                return;
            }
            this._ButtonVisibilityTimer.Change(2000, int.MaxValue);
        }

        public System.Windows.UIElement SourceElement {
            get => this.MirrorZoomboxBehavior.Source;
            set => this.MirrorZoomboxBehavior.Source = value;
        }
        
        private void OnMouseEnterShowButtons(object sender, System.Windows.Input.MouseEventArgs e) {
            this.ShowButtons();
        }
        
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e) {
            base.OnMouseMove(e);
            this.ShowButtons();
        }

        protected override void OnClosed(System.EventArgs e) {
            this._ButtonVisibilityTimer?.Dispose();
            this._ButtonVisibilityTimer = null;
            base.OnClosed(e);
        }
    }


}
