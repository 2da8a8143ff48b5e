using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Models;
using INPUT.Properties;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.ViewModels.Dialogs
{

    public partial class ImageReportDialogViewModel : PdfOutputViewModel
    {
        /// <summary>
        /// Basic is the template preselected when the dialog opens.
        /// </summary>
        [ObservableProperty] private ImageReportTemplate _SelectedTemplate = ImageReportTemplate.Basic;

        // IList so it can bind from XAML directly without conversions
        [ObservableProperty] private System.Collections.IList _CustomSelectedCategories;
        public IReadOnlyList<MetadataCategory> AllMetadataCategories { get; }

        // Header fields
        [ObservableProperty] private string _CaseName;
        [ObservableProperty] private string _CreatedBy;

        public ImageReportDialogViewModel(
            IMessenger messenger,
            IDispatcher dispatcher,
            IDialogService dialogService,
            ILocalizer stringLocalizer,
            DialogData dialogData,
            INodeMetadataCategoriesProvider categoriesProvider)
            : base(dialogService, messenger, dispatcher, stringLocalizer, dialogData)
        {
            // Signature page is switched off and the option declared unsupported, so the image
            // report is always produced without one.
            IncludeSignaturePage = false;
            SupportsSignature = false;

            // Categories are read once at construction; later provider changes are not seen by
            // this dialog.
            AllMetadataCategories = categoriesProvider.GetCurrentCategories();
        }

        /// <summary>
        /// First throws InvalidOperationException when no category has this key, so callers may
        /// only pass keys present in the provider's current set.
        /// </summary>
        /// <summary>
        /// The categories the report's table of contents lists: the template's fixed ones, or the
        /// user's own selection when no template is chosen.
        /// </summary>
        public IEnumerable<MetadataCategory> TableOfContentsCategories => SelectedTemplate switch
        {
            ImageReportTemplate.Basic => [FindCategory(MetadataKey.Title), FindCategory(MetadataKey.ExhibitReference), FindCategory(MetadataKey.ExhibitDescription)],
            ImageReportTemplate.ProjectMap => [FindCategory(MetadataKey.Title), FindCategory(MetadataKey.LocationName), FindCategory(MetadataKey.LocationLatLong)],
            _ => CustomSelectedCategories?.OfType<MetadataCategory>() ?? []
        };

        private MetadataCategory FindCategory(string key) => AllMetadataCategories.First(x => x.MetadataKey == key);
    }
}
