/*
 * Code-behind for the EXIF user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace INPUT.Controls.MetaData;

public partial class ExifDataControl : UserControl
{
    public ExifDataControl()
    {
        InitializeComponent();
    }
}
