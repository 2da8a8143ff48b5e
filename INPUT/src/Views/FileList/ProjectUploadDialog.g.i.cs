#pragma warning disable 1591

namespace INPUT.Views.FileList {
    /// <summary>
    /// ProjectUploadDialog
    /// </summary>
    public partial class ProjectUploadDialog : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        public ProjectUploadDialog() {
            this.InitializeComponent();
            // The chosen categories are the list's own live selection.
            this.DataContextChanged += (_, e) => {
                if (e.NewValue is INPUT.ViewModels.FileList.ProjectUploadViewModel viewModel) viewModel.SelectedCategories = this.CategoryList.SelectedItems;
            };
        }
    }
    
    /// <summary>
    /// VisibleIfHasActiveContentWarningConverter
    /// </summary>
    public class VisibleIfHasActiveContentWarningConverter : INPUT.Converters.MarkupMultiValueConverter {
        
        public override object? Convert(object?[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if ((values == null)) {
                return System.Windows.Visibility.Collapsed;
            }
            if ((values.Length != 2)) {
                return System.Windows.Visibility.Collapsed;
            }
            INPUT.ViewModels.Nodes.BaseInputNode? node = (values[0] as INPUT.ViewModels.Nodes.BaseInputNode);
            if ((node == null)) {
                return System.Windows.Visibility.Collapsed;
            }
            object? showRed = values[1];
            if ((showRed is not bool)) {
                return System.Windows.Visibility.Collapsed;
            }
            if (INPUT.Utilities.BaseInputNodeMixins.HasActiveContentWarning(node)) {
                return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }
    }
}

namespace INPUT.Views.FileList.Converters {
    /// <summary>
    /// DownloadStatusFailedToBooleanConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses), typeof(bool))]
    public class DownloadStatusFailedToBooleanConverter : INPUT.Converters.MarkupValueConverter {
        
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses status && status.HasFlag(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses.Complete) && !status.HasFlag(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses.Success);
    }
    
    /// <summary>
    /// DownloadStatusToToolTipStringConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses), typeof(string))]
    public class DownloadStatusToToolTipStringConverter : INPUT.Converters.MarkupValueConverter {
        
        INPUT.Properties.ILocalizer? _localizer;

        INPUT.Properties.ILocalizer Localizer { get => _localizer ??= INPUT.Lib.Locator.GetRequiredService<INPUT.Properties.ILocalizer>(); init => _localizer = value; }
        
        public DownloadStatusToToolTipStringConverter() {
        }
        
        public DownloadStatusToToolTipStringConverter(INPUT.Properties.ILocalizer localizer) {
            this.Localizer = localizer;
        }

        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses status ? Convert(status, this.Localizer) : string.Empty;

        internal static string Convert(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses status, INPUT.Properties.ILocalizer localizer) {
            System.Text.StringBuilder errorText = new System.Text.StringBuilder();
            errorText.AppendLine(System.Globalization.CultureInfo.InvariantCulture,
                    $"{localizer.GetString(INPUT.Properties.LocalizationKey.RemoteStatus_FailedToDownload)}/");
            if ((status.HasFlag(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses.FileSuccess) == false))
            {
                errorText.AppendLine(localizer.GetString(INPUT.Properties.LocalizationKey.RemoteStatus_File));
            }
            if ((status.HasFlag(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses.TranscriptSuccess) == false))
            {
                errorText.AppendLine(localizer.GetString(INPUT.Properties.LocalizationKey.RemoteStatus_Transcript));
            }
            if ((status.HasFlag(INPUT.ViewModels.Nodes.RemoteNodeDownloadStatuses.FormSuccess) == false))
            {
                errorText.AppendLine(localizer.GetString(INPUT.Properties.LocalizationKey.RemoteStatus_Certificates));
            }
            return errorText.ToString().TrimEnd();
        }
    }
    
    /// <summary>
    /// EvidenceActiveToVisibilityConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus), typeof(System.Windows.Visibility))]
    public class EvidenceActiveToVisibilityConverter : INPUT.Converters.MarkupValueConverter {
        
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.Active ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }
    
    /// <summary>
    /// EvidenceArchivedToVisibilityConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus), typeof(System.Windows.Visibility))]
    public class EvidenceArchivedToVisibilityConverter : INPUT.Converters.MarkupValueConverter {
        
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.ArchivedV2 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }
    
    /// <summary>
    /// EvidencePendingToBooleanConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus), typeof(bool))]
    public class EvidencePendingToBooleanConverter : INPUT.Converters.MarkupValueConverter {
        
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.PendingTriage;
    }
    
    /// <summary>
    /// InverseEvidenceActiveToVisibilityConverter
    /// </summary>
    [System.Windows.Data.ValueConversionAttribute(typeof(Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus), typeof(System.Windows.Visibility))]
    public class InverseEvidenceActiveToVisibilityConverter : INPUT.Converters.MarkupValueConverter {
        
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is Norderio.Partner.Api.Client.Evidence.Model.EvidenceStatus.Active ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
    }
}
