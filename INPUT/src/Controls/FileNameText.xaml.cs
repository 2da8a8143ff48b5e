/*
 * Hosts a file-name field where placeholder tokens can be inserted into a
 * TokenizedSuggestionTextBox. Each token is a name prefixed with a shared delimiter. The tokens
 * are listed in TokenText at construction and inserted by static commands that take the target
 * text box as their parameter. Each command goes through InsertPlaceholder, which inserts the
 * token and then returns focus to the box.
 */
using CommunityToolkit.Mvvm.Input;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace INPUT.Controls;

public partial class FileNameText : UserControl
{
    #region Types

    /// <summary>
    /// Every token starts with this delimiter, so changing it changes all six token strings; for
    /// example, TypeUserString is this delimiter plus DataType, giving %DataType.
    /// </summary>
    private static readonly string _TokenDelimiter = "%";

    /// <summary>
    /// Expression-bodied, so the string is rebuilt on each read but always has the same value.
    /// </summary>
    public static string TypeUserString =>_TokenDelimiter + "DataType";

    public static string StreamNameUserString => _TokenDelimiter + "StreamName";

    public static string DatetimeUserString => _TokenDelimiter + "Datetime";

    public static string CreatedDatetimeUserString => _TokenDelimiter + "StreamCreatedDatetime";

    public static string OriginalFileExtensionUserString =>_TokenDelimiter + "OriginalFileExtension";

    public static string InputFileNameUserString => _TokenDelimiter + "InputFileName";
    #endregion

    #region Dependency Properties

    public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(nameof(FileName),
        typeof(string), typeof(FileNameText), new FrameworkPropertyMetadata(null));

    public string FileName
    {
        get => (string)GetValue(FileNameProperty);
        set => SetValue(FileNameProperty, value);
    }

    public static readonly DependencyProperty TokenTextProperty = DependencyProperty.Register(nameof(TokenText),
        typeof(IReadOnlyList<string>), typeof(FileNameText), new FrameworkPropertyMetadata(null));

    public IReadOnlyList<string> TokenText
    {
        get => (IReadOnlyList<string>)GetValue(TokenTextProperty);
        set => SetValue(TokenTextProperty, value);
    }

    public static readonly DependencyProperty ExtensionHintProperty = DependencyProperty.Register(nameof(ExtensionHint),
        typeof(string), typeof(FileNameText), new FrameworkPropertyMetadata(null));

    public string ExtensionHint
    {
        get => (string)GetValue(ExtensionHintProperty);
        set => SetValue(ExtensionHintProperty,value);
    }
    
    /// <summary>
    /// No default value is given, so the property starts as false.
    /// </summary>
    public static readonly DependencyProperty IsPlainTextProperty = DependencyProperty.Register(nameof(IsPlainText),
        typeof(bool), typeof(FileNameText), new FrameworkPropertyMetadata());

    public bool IsPlainText
    {
        get => (bool)GetValue(IsPlainTextProperty);
        set => SetValue(IsPlainTextProperty,value);
    }
    #endregion

    #region Properties

    /// <summary>
    /// The commands are static, so one instance serves every FileNameText. The text box must be
    /// passed as the command parameter, and a null parameter makes the command do nothing.
    /// </summary>
    public static ICommand InsertTypeCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb, TypeUserString);
    });
    
    public static ICommand InsertStreamNameCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb, StreamNameUserString);
    });

    public static ICommand InsertDatetimeCreatedCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb, CreatedDatetimeUserString);
    });
    
    public static ICommand InsertDatetimeCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb, DatetimeUserString);
    });
    
    public static ICommand InsertOriginalFileExtensionCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb, OriginalFileExtensionUserString);
    });
    public static ICommand InsertInputFileNameCommand { get; } = new RelayCommand<TokenizedSuggestionTextBox>(tb =>
    {
        InsertPlaceholder(tb,InputFileNameUserString);
    });
    #endregion

    #region Constructors
    
    public FileNameText()
    {
        InitializeComponent();
        // Outside design mode the suggestion list holds all six tokens in this order; in the
        // designer TokenText stays null.
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            TokenText=  new[]{TypeUserString,StreamNameUserString,DatetimeUserString,CreatedDatetimeUserString,OriginalFileExtensionUserString,InputFileNameUserString};
        }
    }
    #endregion

    #region Helper Methods
    
    /// <summary>
    /// Inserts first and focuses second, so the box already holds the new token when it regains
    /// focus. Both steps are skipped for a null box.
    /// </summary>
    private static void InsertPlaceholder(TokenizedSuggestionTextBox? textBox, string value)
    {
        textBox?.InsertText(value);
        textBox?.Focus();
    }
    #endregion
}
