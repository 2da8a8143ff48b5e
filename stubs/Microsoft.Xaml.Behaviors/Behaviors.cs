// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served here): only the types and members the app uses.
// Behaviors attach to their element through Interaction.Behaviors; trigger actions resolve their target
// from TargetName or fall back to the element they are attached to.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media.Animation;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors.Core")]

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject? AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class Behavior : Animatable, IAttachedObject
    {
        private readonly Type _AssociatedType;
        private DependencyObject? _AssociatedObject;

        internal Behavior(Type associatedType) => _AssociatedType = associatedType;

        protected DependencyObject? AssociatedObject => _AssociatedObject;

        DependencyObject? IAttachedObject.AssociatedObject => _AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, _AssociatedObject)) return;
            if (_AssociatedObject != null) throw new InvalidOperationException("The behavior is already attached.");
            if (dependencyObject != null && !_AssociatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"The behavior can only attach to {_AssociatedType.Name}.");
            _AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            _AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject!;
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private DependencyObject? _Owner;

        internal BehaviorCollection() => ((INotifyCollectionChanged)this).CollectionChanged += OnChanged;

        internal void Attach(DependencyObject owner)
        {
            _Owner = owner;
            foreach (var behavior in this) behavior.Attach(owner);
        }

        private void OnChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (_Owner == null) return;
            foreach (Behavior b in e.OldItems ?? Array.Empty<Behavior>()) b.Detach();
            foreach (Behavior b in e.NewItems ?? Array.Empty<Behavior>()) b.Attach(_Owner);
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }

            return behaviors;
        }
    }

    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        public DependencyObject? AssociatedObject { get; private set; }

        /// <summary>
        /// No checks here: attaching again silently replaces the object. The library's
        /// TriggerAction throws when it is already attached elsewhere or the type does not fit.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        internal void CallInvoke(object? parameter) => Invoke(parameter);

        protected abstract void Invoke(object? parameter);

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
    }

    public abstract class TargetedTriggerAction<T> : TriggerAction where T : class
    {
        public static readonly DependencyProperty TargetObjectProperty = DependencyProperty.Register(
            nameof(TargetObject), typeof(object), typeof(TargetedTriggerAction<T>));

        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register(
            nameof(TargetName), typeof(string), typeof(TargetedTriggerAction<T>));

        public object? TargetObject
        {
            get => GetValue(TargetObjectProperty);
            set => SetValue(TargetObjectProperty, value);
        }

        public string? TargetName
        {
            get => (string?)GetValue(TargetNameProperty);
            set => SetValue(TargetNameProperty, value);
        }

        protected T? Target
        {
            get
            {
                if (TargetObject is T target) return target;
                if (!string.IsNullOrEmpty(TargetName) && AssociatedObject is FrameworkElement fe && fe.FindName(TargetName) is T named) return named;
                return AssociatedObject as T;
            }
        }
    }
}
