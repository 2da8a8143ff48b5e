/*
 * Holds a file together with a height, as a positional record.
 */
using System.IO;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Diagrams.Core.Layout;
using Telerik.Windows.Documents.UI;

namespace INPUT.Services;

record SignatureResult(FileInfo File, float Height);
