/*
 * Hosts a view model in a MahApps custom dialog and lets callers await its result. The nested
 * template selector picks a view for the content by turning the view model's type name into view
 * type names, and caches the pick per type. WaitForCloseAsync hooks the view model's Close event
 * and key handling; the first Close result completes the task, and then both hooks are removed.
 * Attached properties let a content view carry a title, actions and a scroll bar setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using MahApps.Metro.Controls.Dialogs;

#nullable enable

namespace INPUT.Views.Dialogs;

class Dialog : CustomDialog
{
    public static readonly DependencyProperty DialogTitleProperty = DependencyProperty.RegisterAttached(
        "DialogTitle",
        typeof(string),
        typeof(Dialog),
        new PropertyMetadata());


    public static void SetDialogTitle(DependencyObject element, string value)
        => element.SetValue(DialogTitleProperty, value);

    public static string GetDialogTitle(DependencyObject element)
        => (string)element.GetValue(DialogTitleProperty);

    public static readonly DependencyProperty ActionsProperty = DependencyProperty.RegisterAttached(
        "Actions",
        typeof(object),
        typeof(Dialog),
        new PropertyMetadata());

    public static object GetActions(DependencyObject obj)
        => obj.GetValue(ActionsProperty);

    public static void SetActions(DependencyObject obj, object value)
        => obj.SetValue(ActionsProperty, value);

    /// <summary>
    /// Defaults to Auto when the content view does not set it.
    /// </summary>
    public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.RegisterAttached(
        "VerticalScrollBarVisibility",
        typeof(ScrollBarVisibility),
        typeof(Dialog),
        new PropertyMetadata(ScrollBarVisibility.Auto));

    public static ScrollBarVisibility GetVerticalScrollBarVisibility(DependencyObject obj)
        => (ScrollBarVisibility)obj.GetValue(VerticalScrollBarVisibilityProperty);

    public static void SetVerticalScrollBarVisibility(DependencyObject obj, ScrollBarVisibility value)
        => obj.SetValue(VerticalScrollBarVisibilityProperty, value);

    /// <summary>
    /// Completed at most once; its Task is what WaitForCloseAsync hands out.
    /// </summary>
    readonly TaskCompletionSource<bool> _CloseResult = new();

    public Dialog()
    {
        DialogSettings.AnimateHide = true;

        ContentTemplateSelector = new DialogTemplateSelector();
    }

    void CloseHandler(object sender, bool result)
    {
        // TrySetResult means a later Close event is ignored instead of throwing, so the first
        // result wins.
        _CloseResult.TrySetResult(result);
        // Runs the unhooking on the dialog's dispatcher thread, even if Close is raised from
        // another thread.
        Dispatcher.Invoke(CleanUpHandlers);
    }

    static void ExecuteCommand(ICommand? command)
    {
        // Commands are run with a null parameter and skipped when CanExecute refuses.
        if (command is not null && command.CanExecute(null))
            command.Execute(null);
    }

    void KeyEventHandler(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            ExecuteCommand((DataContext as ViewModels.Dialogs.IDialogViewModel)?.NegativeCommand);
            return;
        }

        if (e.Key == Key.Enter)
        {
            ExecuteCommand((DataContext as ViewModels.Dialogs.IDialogViewModel)?.AffirmativeCommand);
            return;
        }

        // WPF reports Alt+F4 as Key.System with the real key in SystemKey, so the Alt state is
        // checked separately.
        if (e.Key == Key.System
            && e.SystemKey == Key.F4
            && (Keyboard.IsKeyDown(Key.LeftAlt)
                || Keyboard.IsKeyDown(Key.RightAlt)))
        {
            Application.Current.Shutdown();
            return;
        }

        // Passthrough
        if ((sender is Dialog dialog ? dialog.Content : null) is not ViewModels.IHandleKeyPress view) return;

        // Reached only for keys other than Escape, Enter and Alt+F4, and only when the content
        // implements IHandleKeyPress.
        view.OnKeyPress(e);
    }

    public Task<bool> WaitForCloseAsync()
    {
        // DataContext must already hold the view model when this is called; otherwise nothing here
        // completes the returned task.
        if (DataContext is ViewModels.Dialogs.IDialogViewModel viewModel)
            viewModel.Close += CloseHandler;

        KeyDown += KeyEventHandler;

        return _CloseResult.Task;
    }

    void CleanUpHandlers()
    {
        if (DataContext is ViewModels.Dialogs.IDialogViewModel viewModel)
            viewModel.Close -= CloseHandler;

        KeyDown -= KeyEventHandler;
    }

    void BindContent(UserControl userControl, DependencyProperty source, DependencyProperty? target = null)
    {
        // With no target given, the dialog's own copy of the same property is bound.
        target ??= source;

        // The path "(0)" refers to the property passed in, so the binding reads source, including
        // an attached one, from userControl.
        SetBinding(
            target, 
            new Binding
            {
                Path = new PropertyPath("(0)", source),
                Source = userControl
            }
        );
    }

    class DialogTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Cache per item type, fallback included, so reflection runs once per type.
        /// </summary>
        Dictionary<Type, DataTemplate> Resolved { get; } = new();

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Type? type = item?.GetType();

            // A null item has no type to map, so it gets the default selection.
            if (type is null) return base.SelectTemplate(item, container);

            if (Resolved.TryGetValue(type, out DataTemplate? resolved))
                return resolved;

            // Walks from the item's type up through its base types and takes the first name that
            // loads as a FrameworkElement other than Dialog.
            resolved = ResolveHierarchy(type)
                .SelectMany(ResolveViewNames)
                .Select(x => Type.GetType(x, false, true))
                .OfType<Type>()
                .Where(x => x.IsAssignableTo(typeof(FrameworkElement))
                            && x != typeof(Dialog))
                .Select(viewType => new DataTemplate(item!.GetType())
                {
                    VisualTree = new FrameworkElementFactory(viewType),
                })
                .FirstOrDefault();

            // Stores the fallback too, so a type with no matching view is not looked up again.
            Resolved[item!.GetType()] = resolved ?? base.SelectTemplate(item, container);

            return Resolved[item.GetType()];
        }

        /// <summary>
        /// Yields the type itself first, then each base type up to object.
        /// </summary>
        static IEnumerable<Type> ResolveHierarchy(Type type)
        {
            while (type != null)
            {
                yield return type;
                type = type.BaseType;
            }
        }

        static IEnumerable<string> ResolveViewNames(Type viewModel)
        {
            // For example INPUT.ViewModels.Dialogs.FooViewModel becomes
            // INPUT.Views.Dialogs.FooViewModel, giving the candidates INPUT.Views.Dialogs.Foo,
            // FooDialog and FooView.
            string view = Regex.Replace(viewModel.FullName ?? "", "ViewModels", "Views");

            yield return Regex.Replace(view, "ViewModel$", string.Empty);
            yield return Regex.Replace(view, "ViewModel$", "Dialog");
            yield return Regex.Replace(view, "ViewModel$", "View");
            yield return Regex.Replace(view, "ViewModel$", "sel(\\+.*)?$");
            yield return Regex.Replace(view, "ViewModel$", "s(\\+.*)?$");
        }
    }
}
