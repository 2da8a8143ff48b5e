/*
 * Gathers user-placed points into distortion lines and asks the image overlay service for two lens
 * coefficients from every finished line. Points are added to the Points collection, and once it
 * holds four or more the CompleteLine command can run. It turns them into a DistortionLine,
 * empties Points, runs the calculation on a worker task and writes the results into K1 and K2 as
 * invariant-culture text. CropFactor and Scale are kept as strings rounded to two decimals and
 * checked through their validation attributes.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Norderio.Ffmpeg.Models;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Utilities;
using INPUT.Imaging.LensCorrection;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Dialogs.Nodes;

public partial class LensfunSettingsViewModel : DialogViewModel, INodeDialogViewModel
{
    private IImageOverlayService ImageOverlayService { get; }
    
    /// <summary>
    /// Both defaults are stored as invariant-format text, the same form Round produces.
    /// </summary>
    private string _CropFactor = "0.5";
    private string _Scale = "0.5";
    private readonly ObservableCollection<Point> _Points = [];
    private readonly ObservableCollection<DistortionLine> _Lines = [];
    /// <summary>
    /// Supplies the token for each calculation; a cancelled calculation ends CompleteLine quietly
    /// and leaves K1 and K2 unchanged.
    /// </summary>
    private readonly CancellationManager _CalculateCancellation = new();
    
    public LensfunSettingsViewModel(
        IImageOverlayService imageOverlayService,
        IMessenger messenger,
        IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        ImageOverlayService = imageOverlayService
            ?? throw new ArgumentNullException(nameof(imageOverlayService));

        // Only point changes are watched, because the four-point rule in CanCompleteLine depends
        // on Points alone.
        _Points.CollectionChanged += OnCollectionChanged;
    }

    public IList<Point> Points => _Points;

    public IList<DistortionLine> Lines => _Lines;

    public Guid DbId { get; set; }

    [Display(Name = nameof(Resources.LensCorrection_CropFactor), ResourceType = typeof(Properties.Resources))]
    [DoubleValidation]
    [Range(0, 1)]
    public string CropFactor
    {
        get => _CropFactor;
        // Rounds before storing and passes true so the validation attributes run on every
        // assignment, e.g. "0.456" is stored as "0.46".
        set => SetProperty(ref _CropFactor, Round(value, 2), true);
    }
    
    [Display(Name = nameof(Resources.LensCorrection_Scale), ResourceType = typeof(Properties.Resources))]
    [DoubleValidation]
    [Range(0, 1)]
    public string Scale
    {
        get => _Scale;
        set => SetProperty(ref _Scale, Round(value, 2), true);
    }

    /// <summary>
    /// A line needs at least four points; with three the command stays disabled.
    /// </summary>
    private bool CanCompleteLine => _Points.Count >= 4;

    [RelayCommand(CanExecute = nameof(CanCompleteLine))]
    private async Task CompleteLine(Size size)
    {
        var token = _CalculateCancellation.GetNextToken();

        try
        {
            // Points are copied into the model's own Point type before Points is cleared, so the
            // new line keeps its coordinates.
            _Lines.Add(new DistortionLine(
                _Points.Select(x => new Norderio.Ffmpeg.Models.Point(x.X, x.Y)).ToList()));
            
            _Points.Clear();

            // All lines completed so far are sent, not only the new one, with the same size used
            // for source and target.
            var request = new LensDistortionRequest
            {
                Lines = _Lines.ToList(),
                SourceSize = size,
                TargetSize = size
            };
            
            var result = await Task.Run(() => ImageOverlayService.Calculate(request, token), token)
                .ConfigureAwait(false);

            var (k1, k2) = result;

            var k1String = k1.ToString(CultureInfo.InvariantCulture);
            var k2String = k2.ToString(CultureInfo.InvariantCulture);
            
            K1 = k1String;
            K2 = k2String;
        }
        catch (OperationCanceledException)
        {
        }
    }

    [RelayCommand]
    private void ResetLines()
    {
        Lines.Clear();
    }
    
    [RelayCommand]
    private void RemoveLine(DistortionLine line)
    {
        Lines.Remove(line);
    }

    private static string Round(string value, int digits)
    {
        // Text that does not parse is returned unchanged, e.g. "abc", so validation can report it
        // instead of the input being lost.
        if (double.TryParse(value, CultureInfo.InvariantCulture, out var result))
        {
            // With two digits the format is "0.00", which keeps trailing zeros: 0.5 becomes
            // "0.50".
            value = Math.Round(result, digits)
                .ToString($"0.{new string('0', digits)}", CultureInfo.InvariantCulture);
        }
        
        return value;
    }

    private void OnCollectionChanged(object? _, NotifyCollectionChangedEventArgs __)
    {
        CompleteLineCommand.NotifyCanExecuteChanged();
    }

    [ObservableProperty]
    private INode? _Node;

    [ObservableProperty]
    private string _K1 = string.Empty;

    [ObservableProperty]
    private string _K2 = string.Empty;
}
