using System.Collections.ObjectModel;
using INPUT.Models;
using INPUT.ViewModels;

// Compile-only stand-in: the linked editor view model imports this app namespace but uses nothing from it.
namespace INPUT.Commands { }

namespace INPUT.Tests
{
    /// <summary>The category list of the node metadata editor, as the editor's rows drive it.</summary>
    public class NodeMetadataEditorTests
    {
        [Fact]
        public void RetypingACustomCategoryDropsTheOldOneAndKeepsUnusedBuiltIns()
        {
            var title = new MetadataCategory("Title", "12CEAC64-75CD-4004-818F-E19D0387C6C0");
            var location = new MetadataCategory("Location Name", "5AA97C38-A330-4165-AA66-DF52D2A3B5B9");
            ObservableCollection<MetadataCategory> categories = [title, location];
            var custom = new MetadataRow();
            ObservableCollection<MetadataRow> rows = [new MetadataRow { SelectedCategory = title }, custom];
            var editor = new NodeMetadataEditorViewModel();
            custom.PropertyChanged += (_, e) => editor.RowOnPropertyChanged(custom, e, rows, categories, _ => { });

            custom.Category = "Camera";
            custom.Category = "Camera 2";

            Assert.Equal(["Title", "Location Name", "Camera 2"], categories.Select(x => x.DisplayName));
        }
    }
}
