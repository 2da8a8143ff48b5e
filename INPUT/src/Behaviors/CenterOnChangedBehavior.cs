/*
 * Fits a Zoombox back to its bounds each time a bound trigger value changes and reports through
 * IsAnimating whether something is moving. A ResetTrigger change runs Reset, which starts
 * FitToBounds and clears IsAnimating once the zoom animation completes. Visual state transitions
 * on the associated element also drive IsAnimating: it goes true when any group starts changing
 * and false when any group finishes. Both paths write the same flag, so the last event to fire
 * decides its value.
 */
using System;
using System.Linq;
using System.Windows;

using Microsoft.Xaml.Behaviors;

using Xceed.Wpf.Toolkit.Zoombox;

namespace INPUT.Behaviors
{
    public class CenterOnChangedBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ResetTriggerProperty =
            DependencyProperty.Register(
                "ResetTrigger",
                typeof(object),
                typeof(CenterOnChangedBehavior),
                new PropertyMetadata(null, OnResetTriggerChanged));

        public static readonly DependencyProperty ZoomboxProperty =
            DependencyProperty.Register(
                "Zoombox",
                typeof(Zoombox),
                typeof(CenterOnChangedBehavior),
                new PropertyMetadata(null));

        public static readonly DependencyProperty IsAnimatingProperty =
            DependencyProperty.Register(
                "IsAnimating",
                typeof(bool),
                typeof(CenterOnChangedBehavior),
                new PropertyMetadata(false));

        private static void OnResetTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A reset needs a change between two non-null values: null to A does nothing, A to B
            // resets, B to null does nothing. The first value a binding delivers therefore never
            // triggers a fit.
            if (e.OldValue != null && e.NewValue != null && d is CenterOnChangedBehavior obj)
                obj.Reset();
        }

        public object ResetTrigger
        {
            get => GetValue(ResetTriggerProperty);
            set => SetValue(ResetTriggerProperty, value);
        }

        public Zoombox Zoombox
        {
            get => (Zoombox)GetValue(ZoomboxProperty);
            set => SetValue(ZoomboxProperty, value);
        }

        /// <summary>
        /// Indicates if the associated control is animating.
        /// </summary>
        public bool IsAnimating
        {
            get => (bool)GetValue(IsAnimatingProperty);
            set => SetValue(IsAnimatingProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            var visualStateGroups = VisualStateManager.GetVisualStateGroups(this.AssociatedObject);
            // The null fallback covers an element with no group list, which leaves IsAnimating
            // driven only by Reset.
            var groups = visualStateGroups?.OfType<VisualStateGroup>() ?? Array.Empty<VisualStateGroup>();

            foreach (var group in groups)
            {
                group.CurrentStateChanged += OnCurrentStateChanged;
                group.CurrentStateChanging += OnCurrentStateChanging;
            }
        }

        /// <summary>
        /// Any visual state group starting a change sets this to true. The end of that change, or
        /// the completion of a Reset zoom, sets it back to false.
        /// </summary>
        private void OnCurrentStateChanging(object sender, VisualStateChangedEventArgs e) =>
            IsAnimating = true;

        /// <summary>
        /// Any group finishing clears the flag, even while another group is still in transition.
        /// </summary>
        private void OnCurrentStateChanged(object sender, VisualStateChangedEventArgs e) =>
            IsAnimating = false;

        private void Reset()
        {
            var zoombox = Zoombox;
            if (zoombox != null)
            {
                // The handler is attached before FitToBounds so it is in place when the zoom
                // raises AnimationCompleted. It captures the local zoombox, so it detaches from
                // the same instance even if the Zoombox property changes in the meantime.
                zoombox.AnimationCompleted += OnAnimationCompleted;
                zoombox.FitToBounds();
            }

            void OnAnimationCompleted(object sender, RoutedEventArgs e)
            {
                // Removing itself makes each Reset's handler run once; overlapping resets each add
                // and remove their own handler.
                zoombox.AnimationCompleted -= OnAnimationCompleted;
                this.IsAnimating = false;
            }
        }
    }
}
