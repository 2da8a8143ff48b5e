/*
 * A content control whose content-change override only forwards to the base behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

public class RequireFullApp : ContentControl {

    protected override void OnContentChanged(object oldContent, object newContent) {
        base.OnContentChanged(oldContent, newContent);
    }
}
