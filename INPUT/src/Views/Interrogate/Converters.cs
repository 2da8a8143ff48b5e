/*
 * Turns a Metadata binding value into its entry list, passing other values through unchanged, and
 * declares three empty message records plus a key-value entry whose generated copy command copies
 * both as one line of text.
 */
using System;
using System.Windows;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using CommunityToolkit.Mvvm.Input;
using INPUT.Services;
using INPUT.Commands;
using INPUT.Converters;
using INPUT.Utilities;

namespace INPUT.Views.Interrogate;

public record DockPlayerMessage();

public record VideoPlayerUndockedMessage();

public record VideoPlayerDockedMessage();

public class MetadataCollectionConverter : MarkupValueConverter
{
  public override object? Convert(object? value, Type targetType, object? parameter,
    System.Globalization.CultureInfo? culture)
  {
    if (value is Metadata metadata)
    {
      return metadata.GetMetadataList(null);
    }

    return value;
  }
}

public partial class MetadataEntry(string key, object? value)
{
  public string Key { get; } = key;
  public object? Value { get; } = value;

  [RelayCommand]
  private void Copy()
  {
    // A null Value interpolates as empty text, so a key "Size" with no value copies as "Size -->
    // ".
    CommandHandlers.Default.SimpleCopyCommand.Execute($"{Key} --> {Value}");
  }
}
