/*
 * Adds one adorner of the configured type over the attached element the first time it loads. The
 * adorner takes the configured style, if any, and the first non-null name scope among the
 * element's ancestors, so names inside it resolve as they do around the element. It then goes into
 * the element's adorner layer.
 */
using Microsoft.Xaml.Behaviors;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

using INPUT.Utilities;

namespace INPUT.Behaviors
{
    public class AddAdornerBehavior : Behavior<FrameworkElement>
    {
        public Type AdornerType { get; set; }
        public Style AdornerStyle { get; set; }

        protected override void OnAttached()
        {
            AssociatedObject.Loaded += OnLoaded;
            base.OnAttached();
        }

        private void OnLoaded(object s, RoutedEventArgs e)
        {
            // Unsubscribing first means a later Loaded, such as after re-parenting, adds no second
            // adorner.
            AssociatedObject.Loaded -= OnLoaded;

            if (AdornerType is null) return;

            var adornerType = AdornerType;
            // AdornerType needs a public constructor that accepts the element, or Activator
            // throws; a type that is not an Adorner fails the cast.
            var adorner = (Adorner)Activator.CreateInstance(adornerType, AssociatedObject);

            if (AdornerStyle is not null) adorner.Style = AdornerStyle;

            var nameScope = VisualTreeHelpers.GetAncestors(AssociatedObject)
                .Select(NameScope.GetNameScope)
                .FirstOrDefault(nameScope => nameScope is not null);
            if (nameScope is not null)
                NameScope.SetNameScope(adorner, nameScope);

            // With no adorner layer above the element, the created adorner is simply dropped.
            var decorator = AdornerLayer.GetAdornerLayer(AssociatedObject);
            if (decorator is null) return;
            decorator.Add(adorner);
        }
    }
}
