/*
 * Code-behind for a WPF user control that exposes three static commands. Each command inserts a
 * fixed placeholder token into the TokenizedSuggestionTextBox passed as its parameter, then
 * focuses that box.
 */
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Mvvm.Input;
using INPUT.Collections;
using INPUT.Converters;
using INPUT.Localization;
using INPUT.Models;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Documents.Model;

namespace INPUT.Views.Dialogs.Nodes;

public partial class VideoTitleSettingsDialog : UserControl
{
    /// <summary>
    /// These commands are shared by every dialog instance; the target box comes only from the
    /// command parameter.
    /// </summary>
    public static ICommand InsertInputFileNameCommand { get; } = new RelayCommand<Controls.TokenizedSuggestionTextBox>(tb => InsertPlaceholder(tb, "<InputFileName>"));
    public static ICommand InsertStreamNameCommand { get; } = new RelayCommand<Controls.TokenizedSuggestionTextBox>(tb => InsertPlaceholder(tb, "<StreamName>"));
    public static ICommand InsertDateTimeCommand { get; } = new RelayCommand<Controls.TokenizedSuggestionTextBox>(tb => InsertPlaceholder(tb, "<DateTime>"));

    /// <summary>
    /// A null text box makes both calls do nothing; otherwise focus moves to the box after the
    /// token is inserted.
    /// </summary>
    private static void InsertPlaceholder(Controls.TokenizedSuggestionTextBox? textBox, string value)
    {
        textBox?.InsertText(value);
        textBox?.Focus();
    }

    public VideoTitleSettingsDialog()
    {
        InitializeComponent();
    }
}
