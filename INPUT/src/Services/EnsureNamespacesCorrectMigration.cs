/*
 * Rewrites the workflow entry of a zip archive: reads it as UTF-8, passes it through
 * EncryptHelper.Decrypt, renames prefixes inside selected opening tags, then replaces the entry
 * with the EncryptHelper.Encrypt result.
 */
using INPUT.Common.Utilities;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace INPUT.Services;

#pragma warning disable CA1812
internal class EnsureNamespacesCorrectMigration : IMigration<ZipArchive>
{
    public int Version { get; } = 2;

    const string WorkflowEntry = "workflow";

    public async Task Run(ZipArchive archive)
    {
        var workflowZipEntry = archive.GetEntry(WorkflowEntry);
        // An archive without the entry is left untouched.
        if (workflowZipEntry == null)
        {
            return;
        }

        string textContent;
        using (var streamReader = new StreamReader(workflowZipEntry.Open(), Encoding.UTF8))
        {
            textContent = await streamReader
                .ReadToEndAsync()
                .ConfigureAwait(false);

            textContent = EncryptHelper.Decrypt(textContent)!;

            // Matches opening tags whose name starts with a, b, d, p, r, s or xdr before a
            // non-word character, so <a:blip r:embed="x"> becomes <a16:blip a16:embed="x">, while
            // the lookbehind keeps xdr: intact.
            foreach (var match in new Regex("<\\b(a|b|d|p|r|s|xdr)\\b[^>]*>").Matches(textContent))
            {
                var correctedMatch = Regex.Replace(match.ToString()?.Replace("a:", "a16:", StringComparison.Ordinal) ?? string.Empty, "(?<!xd)r:", "a16:");

                // Replace covers the whole text, fixing every identical copy of a tag at once.
                textContent = textContent.Replace(match.ToString() ?? string.Empty
                    , correctedMatch, StringComparison.Ordinal);
            }
        }

        // The reader is already closed; the entry is deleted and recreated to hold the new
        // content.
        var workflowEntry = archive.GetEntry(WorkflowEntry);
        workflowEntry?.Delete();

        using var streamWriter = new StreamWriter(archive.CreateEntry(WorkflowEntry).Open(), Encoding.UTF8);

        textContent = EncryptHelper.Encrypt(textContent)!;

        await streamWriter.WriteAsync(textContent).ConfigureAwait(false);
    }
}
