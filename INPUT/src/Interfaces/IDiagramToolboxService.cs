/*
 * Holds the diagram toolbox galleries and can initialize them, clear them, or load the toolbox
 * with optional background color, border color and border width.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Telerik.Windows.Controls.Diagrams.Extensions;

namespace INPUT.Interfaces;

public interface IDiagramToolboxService
{
    List<Gallery> DiagramToolboxItems { get; }

    void InitializeDiagramToolBoxItems();

    void ClearDiagramToolboxItems();

    void LoadToolBox(
        Color? backgroundColor = null,
        Color? borderColor = null,
        double? borderWidth = null
        );
}
