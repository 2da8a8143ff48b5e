/*
 * Shows a message in a MahApps dialog with up to four template buttons and lets a caller await
 * which one ends it. ButtonStyle sets the visual state that picks the visible buttons and also
 * picks the default button, and changing it re-runs UpdateButtonStates. WaitForButtonPressAsync
 * focuses the default button and hooks Click and Return on each PART_ button it finds. It also
 * hooks Escape and the settings' cancellation token, and all of these complete one shared
 * TaskCompletionSource. Handlers are removed after the first result, and the template must be
 * applied before waiting because the buttons come from GetTemplateChild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.Views.Dialogs;

public partial class MessageDialog : BaseMetroDialog
{
    #region Properties

    public MessageDialogStyle ButtonStyle
    {
        get => (MessageDialogStyle) GetValue(ButtonStyleProperty);
        set => SetValue(ButtonStyleProperty, value);
    }

    public string Message
    {
        get => (string) GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    private ButtonBase? DefaultButton
    {
        get
        {
            var defaultButtonFocus = DialogSettings?.DefaultButtonFocus;

            // The >= tests treat each style as holding the buttons of the styles before it. A
            // focus request for a button the style lacks falls back to Affirmative:
            // SecondAuxiliary under AffirmativeAndNegative gives PART_AffirmativeButton.
            var namesToTry = defaultButtonFocus switch
            {
                MessageDialogResult.Negative when ButtonStyle >= MessageDialogStyle.AffirmativeAndNegative => "Negative",
                MessageDialogResult.FirstAuxiliary when ButtonStyle >= MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary => "Auxiliary1",
                MessageDialogResult.SecondAuxiliary when ButtonStyle >= MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary => "Auxiliary2",
                _ => "Affirmative"
            };

            // Null when no template is applied or the template has no part of that name.
            return GetTemplateChild("PART_" + namesToTry + "Button") as ButtonBase;
        }
    }

    /// <summary>
    /// Completed at most once: every completion path uses TrySetResult, so clicks or keys after the
    /// first result are ignored.
    /// </summary>
    private TaskCompletionSource<MessageDialogResult> Result { get; } = new();

    #endregion

    #region Constructors

    public MessageDialog() : this(null)
    { }

    public MessageDialog(MetroWindow? parentWindow) : this(parentWindow, null)
    { }

    public MessageDialog(MetroWindow? parentWindow, MetroDialogSettings? settings) : base(parentWindow, settings)
    { }

    #endregion

    #region Methods

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // Fix Button Style Bindings
        UpdateButtonStates();
    }

    private void UpdateButtonStates()
    {
        var currentStyle = ButtonStyle;
        // Any style not listed falls back to the Affirmative state, and true asks for visual
        // transitions.
        VisualStateManager.GoToState(this, currentStyle switch
        {
            MessageDialogStyle.AffirmativeAndNegative => nameof(MessageDialogStyle.AffirmativeAndNegative),
            MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary => nameof(MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary),
            MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary => nameof(MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary),
            _ => nameof(MessageDialogStyle.Affirmative)
        }, true);

        var button = DefaultButton;
        if (button is not null)
        {
            // A resource reference, so the style follows later changes to that resource.
            button.SetResourceReference(StyleProperty, "MahApps.Styles.Button.Dialogs");
        }
    }

    public async Task<MessageDialogResult> WaitForButtonPressAsync()
    {
        // Focus Default Button
        var button = DefaultButton;
        if (button is not null)
        {
            button.Focus();
        }

        // Each name and result pair becomes an unhook action. A part missing from the template
        // yields a no-op, so the list holds four entries.
        List<Action> removalList = new[]
        {
            ("Affirmative", MessageDialogResult.Affirmative),
            ("Negative", MessageDialogResult.Negative),
            ("Auxiliary1", MessageDialogResult.FirstAuxiliary),
            ("Auxiliary2", MessageDialogResult.SecondAuxiliary)
        }.Select(DialogButtonAction).ToList();

        KeyDown += MessageDialog_KeyDown;

        using CancellationTokenRegistration cancellationTokenRegistration = DialogSettings.CancellationToken.Register(CancelationRequested);

        MessageDialogResult result;

        var task = Result.Task.ConfigureAwait(false); // Have to ConfigureAwait for MahApps (https://github.com/MahApps/MahApps.Metro/issues/4990)
        result = await task;

        // Unhook the Escape handler and every button handler once a result exists.
        KeyDown -= MessageDialog_KeyDown;
        removalList.ForEach(x => x.Invoke());

        return result;

        // Helper Methods
        Action DialogButtonAction((string name, MessageDialogResult result) pair) => DialogButtonActionInner(pair.name, pair.result);

        void CancelationRequested()
        {
            // Dispatcher.Invoke runs the completion on the dialog's thread. A dialog with only an
            // Affirmative button reports Affirmative, and any other style reports the enum's
            // default value.
            Dispatcher.Invoke(() => Result.TrySetResult(ButtonStyle is MessageDialogStyle.Affirmative ? MessageDialogResult.Affirmative : default));
        }
    }

    /// <summary>
    /// Escape ends the wait as a cancellation does.
    /// </summary>
    private void MessageDialog_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Result.TrySetResult(ButtonStyle is MessageDialogStyle.Affirmative ? MessageDialogResult.Affirmative : default);
        }
    }

    /// <summary>
    /// Looks the button up by its PART_ name and returns an empty action when the template has no
    /// such button.
    /// </summary>
    private Action DialogButtonActionInner(string name, MessageDialogResult result) =>
        GetTemplateChild("PART_" + name + "Button") is ButtonBase button ? DialogButtonActionInner(button, result) : () => { };

    /// <summary>
    /// Click and Return both complete with the same result. The local functions are named so the
    /// returned action can remove exactly these delegates.
    /// </summary>
    private Action DialogButtonActionInner(ButtonBase button, MessageDialogResult result)
    {
        button.Click += click;
        void enter(object _, KeyEventArgs e) { if (e.Key == Key.Return) Result.TrySetResult(result); }
        button.KeyDown += enter;

        void click(object _, RoutedEventArgs _2) => Result.TrySetResult(result);

        return () =>
        {
            button.Click -= click;
            button.KeyDown -= enter;
        };
    }

    #endregion

    #region Control Dependency Properties

    public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(nameof(ButtonStyle), typeof(MessageDialogStyle), typeof(MessageDialog),
        new PropertyMetadata((o, _) =>
        {
            if (o is not MessageDialog dialog)
                return;

            dialog.UpdateButtonStates();
        }));
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(MessageDialog), new(default(string)));

    #endregion
}
