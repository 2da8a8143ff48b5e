using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Messaging;
using iTextSharp.text.pdf;
using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.Services;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels;
using Microsoft.Extensions.Options;

namespace INPUT.Tests;

/// <summary>The About dialog: the open-source licences the app embeds, and the licence PDF its export writes.</summary>
public sealed class AboutLicenceJobTests : IDisposable
{
    private readonly Assembly? _Entry = Assembly.GetEntryAssembly();
    private readonly string _File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
    private readonly StrongReferenceMessenger _Messenger = new();

    // The licences are read from the entry assembly's Licenses/* resources; this project embeds the app's licence
    // files the way INPUT.csproj does.
    public AboutLicenceJobTests() => Assembly.SetEntryAssembly(typeof(AboutLicenceJobTests).Assembly);

    public void Dispose()
    {
        Assembly.SetEntryAssembly(_Entry);
        File.Delete(_File);
    }

    private sealed class SaveDialog(string path) : IDialogService
    {
        public Task ShowMessageAsync(string title, string message) => Task.CompletedTask;
        public Task ShowErrorAsync(string title, string message, params string[] suggestions) => Task.CompletedTask;
        public Task<string> GetFileSavePath(DialogData dialogData) => Task.FromResult(path);
    }

    private AboutWindowViewModel About()
    {
        var localizer = new Localizer(key => key == LocalizationKey.AboutDialog_PdfHeader_Text ? "About" : null);
        return new(Options.Create(new ReleaseChannelOptions { AppName = "INPUT" }), new SaveDialog(_File), localizer, new TaskRunner(),
            _Messenger, cancellation => new ExportAboutJob(localizer, _Messenger, cancellation), new OpenSourceLicenseService());
    }

    [Fact]
    public async Task TheLicencePdfHasItsHeaderAndALicencePerPage()
    {
        var about = About();
        var sent = new List<string>();
        _Messenger.Register<SendOutputToInputFileGroupMessage>(this, (_, m) => sent.Add(m.OutputPath));

        await about.ExportLicenseInfoCommand.ExecuteAsync(null);

        Assert.Equal([_File], sent);
        var pdf = new PdfReader(_File);
        // Every shipped licence is listed, and each after the first starts a page of its own with its name, in order.
        Assert.Equal(typeof(AboutLicenceJobTests).Assembly.GetManifestResourceNames().Count(n => n.StartsWith("Licenses/")), about.OpenSourceLicenses.Count);
        var names = about.OpenSourceLicenses.Select(l => l.Name.Replace("(", "\\(").Replace(")", "\\)")).ToList();
        var pageStarts = Enumerable.Range(2, pdf.NumberOfPages - 1)
            .Select(p => Regex.Match(Encoding.Latin1.GetString(pdf.GetPageContent(p)), @"\(((?:\\.|[^\\)])*)\)Tj").Groups[1].Value);
        Assert.Equal(names.Skip(1), pageStarts.Select(s => names.FirstOrDefault(n => n == s) ?? names.FirstOrDefault(n => s.Length > 0 && n.StartsWith(s, StringComparison.Ordinal))).OfType<string>());
        // The first page's banner: the header text, in the font the job loads from Fonts/MyriadPro-Regular.otf, embedded.
        Assert.Contains("(ABOUT)Tj", Encoding.Latin1.GetString(pdf.GetPageContent(1)));
        var named = BaseFont.CreateFont(Path.Combine(AppContext.BaseDirectory, "Fonts", "MyriadPro-Regular.otf"), BaseFont.WINANSI, false).PostscriptFontName;
        var fonts = pdf.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Font);
        var header = fonts.Keys.Cast<PdfName>().Select(fonts.GetAsDict).Single(f => f.GetAsName(PdfName.Basefont).ToString().EndsWith("+" + named));
        var descriptor = header.GetAsDict(PdfName.Fontdescriptor);
        Assert.True(descriptor.Contains(PdfName.Fontfile2) || descriptor.Contains(PdfName.Fontfile3));
        pdf.Close();
    }

    [Fact]
    public void AManagerMadeFromAStreamAloneHasTheDefaultMargins()
    {
        using var manager = new INPUT.Pdf.PdfExportManager(new MemoryStream());
        var margin = new INPUT.Pdf.PdfDocumentConfiguration().Margin;
        Assert.Equal((margin.Left, margin.Top, margin.Right, margin.Bottom),
            (manager.Document.LeftMargin, manager.Document.TopMargin, manager.Document.RightMargin, manager.Document.BottomMargin));
    }
}
