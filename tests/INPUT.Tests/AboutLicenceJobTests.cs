using System.Reflection;
using System.Text;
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

    private sealed class Localizer : ILocalizer
    {
        public string GetString(LocalizationKey key) => key == LocalizationKey.AboutDialog_PdfHeader_Text ? "About" : key.ToString();
        public string GetString(INPUT.Lib.Properties.LocalizationKey key) => key.ToString();
    }

    private sealed class SaveDialog(string path) : IDialogService
    {
        public Task ShowMessageAsync(string title, string message) => Task.CompletedTask;
        public Task ShowErrorAsync(string title, string message, params string[] suggestions) => Task.CompletedTask;
        public Task<string> GetFileSavePath(DialogData dialogData) => Task.FromResult(path);
    }

    private AboutWindowViewModel About()
    {
        var localizer = new Localizer();
        return new(Options.Create(new ReleaseChannelOptions { AppName = "INPUT" }), new SaveDialog(_File), localizer, new TaskRunner(),
            _Messenger, cancellation => new ExportAboutJob(localizer, _Messenger, cancellation), new OpenSourceLicenseService());
    }

    [Fact]
    public void TheDialogListsEachShippedComponentWithItsLicence()
    {
        var licences = About().OpenSourceLicenses;

        Assert.NotEmpty(licences);
        Assert.All(licences, l => Assert.False(string.IsNullOrWhiteSpace(l.Name) || string.IsNullOrWhiteSpace(l.License)));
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
        Assert.True(pdf.NumberOfPages >= about.OpenSourceLicenses.Count);
        // The first page's banner: the header text in the font loaded from Fonts/MyriadPro-Regular.otf.
        Assert.Contains("(ABOUT)Tj", Encoding.Latin1.GetString(pdf.GetPageContent(1)));
        var fonts = pdf.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Font);
        Assert.Contains(fonts.Keys.Cast<PdfName>(), f => fonts.GetAsDict(f).GetAsName(PdfName.Basefont).ToString().Contains("DejaVuSans"));
        pdf.Close();
    }
}
