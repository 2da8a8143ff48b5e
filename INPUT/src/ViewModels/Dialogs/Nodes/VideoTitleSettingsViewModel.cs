/*
 * Dialog view model that holds the settings for a title drawn over video and keeps a preview image
 * of it up to date. Any property change other than Preview starts BuildPreview. BuildPreview draws
 * the current text, font, colors and position as a subtitle over a solid 1920x1080 frame and asks
 * the bitmap service for the image. Angle-bracket tokens in the text are shown as localized sample
 * strings. Each build takes the next token from PreviewCancellation.
 */
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.Services;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class VideoTitleSettingsViewModel : DialogViewModel {

   /// <summary>
   /// Properties without NotifyPropertyChangedFor(Preview), such as this one, Duration and the fade
   /// flags, still start a rebuild through the OnPropertyChanged override.
   /// </summary>
   [ObservableProperty]
   private bool _IsPlacedBefore;

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private string _FontName = "Times New Roman";

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private int _FontSize = 14;

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private Color _Foreground = Colors.White;

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private Color _Background = Colors.Black;

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private string _Text = string.Empty;

   [ObservableProperty]
   [NotifyPropertyChangedFor(nameof(Preview))]
   private SubtitleAlignment _Position = SubtitleAlignment.TopCenter;

   [ObservableProperty]
   private TimeSpan _Duration;

   [ObservableProperty]
   private bool _FadeIn;

   [ObservableProperty]
   private bool _FadeOut;

   private IBitmapService BitmapService { get; }
   private ILocalizer Localizer { get; }
   private ILogger<VideoTitleSettingsViewModel> Logger { get; }
   private CancellationManager PreviewCancellation { get; } = new CancellationManager();

   private BitmapSource? _Preview;
   public BitmapSource? Preview {
      get => _Preview;
      private set => SetProperty(ref _Preview, value, nameof(Preview));
   }

   //CONSTRUCTORS
   public VideoTitleSettingsViewModel(IMessenger messenger, IDispatcher dispatcher, IBitmapService bitmapService,
                                      ILocalizer localizer, ILogger<VideoTitleSettingsViewModel> logger)
                                     : base(messenger, dispatcher) {
      BitmapService = bitmapService ?? throw new ArgumentNullException(nameof(bitmapService));
      Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
      Logger = logger ?? throw new ArgumentNullException(nameof(logger));
   }

   //EVENT METHODS
   protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
      base.OnPropertyChanged(e);

      // Preview is skipped because BuildPreview sets it, and rebuilding on that change would loop
      // without end.
      if (e.PropertyName == nameof(Preview)) {
         /*Do nothing*/
      }
      else {
         // The task is not awaited. BuildPreview catches and logs its own failures.
         BuildPreview();
      }
   }

   //ACTION METHODS
   private async Task BuildPreview() {
      CancellationToken token = PreviewCancellation.GetNextToken();
      // The temporary path is given to SubtitlesFilter and removed in the finally block whether
      // rendering succeeds or not.
      string tempFile = Path.GetTempFileName();

      try {
         ColorVideoInput backgroundVideo = new ColorVideoInput(1920, 1080) { Color = Background.ToInputColor() };
         SubtitlesFilter subtitleFilter = new SubtitlesFilter(new FileInfo(tempFile)) {
            Color = Foreground.ToInputColor(),
            FontName = FontName,
            FontSize = FontSize,
            Position = Position,
            Entries = new SubtitleEntry[] {
               new SubtitleEntry { Start = TimeSpan.Zero, End = TimeSpan.FromMinutes(1), Text = Regex.Replace(Text, @"<([^<]*)>", m => {
                  string group = m.Groups[1].Value;

                  return group switch {
                     Tokens.INPUTFILENAME => Localizer.GetString(LocalizationKey.Tokenized_InputFileName_TokenText),
                     Tokens.STREAMNAME => Localizer.GetString(LocalizationKey.Tokenized_StreamName_TokenText),
                     Tokens.FILEDATETIME => Localizer.GetString(LocalizationKey.Tokenized_FileDateTime_TokenText),
                     _ => "",
                  };
               })
               }
            }
         };

         FilterSpecBase previewFilter = new CompositeFilter(backgroundVideo, subtitleFilter);
         // ConfigureAwait(true) resumes on the captured context, so Preview is set, and its change
         // is raised, on the thread that started the build.
         BitmapSource bitmapSource = await BitmapService.GetImageAsync(previewFilter, token).ConfigureAwait(true);

         Preview = bitmapSource;
      }
      catch (Exception ex) {
         // Any failure, cancellation included, is logged, and Preview keeps its previous image.
         Logger.LogError(ex, "Failed to build preview.");
      }
      finally {
         try {
            // IOException from the delete is ignored, so a locked temp file does not surface as an
            // error.
            File.Delete(tempFile);
         }
         catch (IOException) { }
      }
   }

}
