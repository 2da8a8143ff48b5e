// Stand-ins for what the linked About and PDF files name but can't have on Linux. GDI+ (System.Drawing) is
// Windows-only, so the app's Images resources can't be read here: Images hands the PDF stamper and the reports the
// same placeholder PNGs that the app's Images.resx embeds. ProjectViewModel (WPF) is only named by DialogData.
using System.Drawing.Imaging;

namespace INPUT.Properties
{
    internal static class Images
    {
        internal static Placeholder PDF_Background { get; } = new("PDF_Background");
        internal static Placeholder PDF_FirstPage { get; } = new("PDF_FirstPage");
        internal static Placeholder NorderioInvestigateLogo { get; } = new("NorderioInvestigateLogo");

        internal sealed class Placeholder(string name)
        {
            private string File => Path.Combine(AppContext.BaseDirectory, "Resources", name + ".png");
            public int Width => SkiaSharp.SKBitmap.DecodeBounds(File).Width;
            public void Save(Stream stream, ImageFormat format) => stream.Write(System.IO.File.ReadAllBytes(File));
        }
    }
}

namespace INPUT.Projects
{
    public class ProjectViewModel
    {
        public static IEnumerable<string> AllExtensions => [];
    }
}
