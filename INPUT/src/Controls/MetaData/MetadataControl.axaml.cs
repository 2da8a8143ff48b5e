/*
 * Code-behind for the metadata user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace INPUT.Controls.MetaData;

public partial class MetadataControl : UserControl
{
    public MetadataControl()
    {
        InitializeComponent();
    }
}
