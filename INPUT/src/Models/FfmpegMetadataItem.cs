/*
 * Holds one observable metadata entry whose Value can be filled on demand: a generated command
 * awaits the Calculator delegate and stores its string result, while IsCalculable tells the view
 * when that command applies.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Models;
using NLog;
using System;
using System.Threading.Tasks;

namespace INPUT.Models
{
    public partial class FfmpegMetadataItem : ObservableRecipient
    {
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCalculable))]
        private string? _Value;

        [ObservableProperty]
        private string? _Warning;

        [ObservableProperty]
        private FfmpegMetadataItemType _Type;

        [ObservableProperty]
        private bool _IsHidden = false;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCalculable))]
        private bool _IsUserRequested = false;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCalculable))]
        private bool _IsLoading;

        public Func<Task<string>>? Calculator { get;init; }

        public Func<Task<string>>? CalculateIndexSpecificItem { get;init; }

        public bool HasWarning => !string.IsNullOrWhiteSpace(Warning);

        /// <summary>
        /// True only when the user has asked, no run is in progress and Value is null or empty, so
        /// a successful run turns it false.
        /// </summary>
        public bool IsCalculable => IsUserRequested && !IsLoading && string.IsNullOrEmpty(Value);

        /// <summary>
        /// FileMetaData items show their warning as tooltip; every other type shows the value.
        /// </summary>
        public string? ToolTipText => Type switch 
        {
            FfmpegMetadataItemType.FileMetaData => Warning, 
            _ => Value
        };

        private static NLog.Logger Logger { get; } = LogManager.GetCurrentClassLogger();

        [RelayCommand]
        private async Task Calculate()
        {
            if(Calculator != null)
            {
                try
                {
                    // Set before awaiting so IsCalculable is false while running; finally resets
                    // it even if Calculator throws, leaving Value unchanged.
                    IsLoading = true;
                    Value = await Calculator.Invoke();
                }
                catch(Exception ex)
                {
                    Logger.Error(ex, ex.Message);
                }
                finally
                {
                    IsLoading = false;
                }
            }
        }
    }
}
