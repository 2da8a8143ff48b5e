#pragma warning disable 1591

namespace INPUT.Views.Ffplay {
    
    
    /// <summary>
    /// FullScreenWindow
    /// </summary>
    public sealed class FullScreenWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 11 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.VisualState HideButtonsState;
        
        #line default
        #line hidden
        
        
        #line 15 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.VisualState ShowButtonsState;
        
        #line default
        #line hidden
        
        
        #line 21 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal INPUT.Views.Ffplay.MirrorZoomboxBehavior MirrorZoomboxBehavior;
        
        #line default
        #line hidden
        
        
        #line 25 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.Controls.Border MouseOverBorder;
        
        #line default
        #line hidden
        
        
        #line 29 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.Controls.StackPanel ButtonStackPanel;
        
        #line default
        #line hidden
        
        
        #line 35 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.Media.ScaleTransform FullscreenButtonFade;
        
        #line default
        #line hidden
        
        
        #line 45 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.Controls.Button PreviousFileButton;
        
        #line default
        #line hidden
        
        
        #line 47 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
        internal System.Windows.Controls.Button NextFileButton;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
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
            System.Windows.VisualStateManager.GoToElementState(this, "ShowButtons", true);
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
                System.Windows.VisualStateManager.GoToElementState(this, "HideButtons", true);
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
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.10.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/$iNPUT;V4.5.0.0;component/views/ffplay/fullscreenwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.HideButtonsState = ((System.Windows.VisualState)(target));
            return;
            case 2:
            this.ShowButtonsState = ((System.Windows.VisualState)(target));
            return;
            case 3:
            this.MirrorZoomboxBehavior = ((INPUT.Views.Ffplay.MirrorZoomboxBehavior)(target));
            return;
            case 4:
            this.MouseOverBorder = ((System.Windows.Controls.Border)(target));
            
            #line 26 "..\..\..\..\INPUT\Views\Ffplay\FullScreenWindow.xaml"
            this.MouseOverBorder.MouseEnter += new System.Windows.Input.MouseEventHandler(this.OnMouseEnterShowButtons);
            
            #line default
            #line hidden
            return;
            case 5:
            this.ButtonStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 6:
            this.FullscreenButtonFade = ((System.Windows.Media.ScaleTransform)(target));
            return;
            case 7:
            this.PreviousFileButton = ((System.Windows.Controls.Button)(target));
            return;
            case 8:
            this.NextFileButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }


}
