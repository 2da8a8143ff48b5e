/*
 * Splits a token string into PDF text runs: the plain text between regex matches, plus a localized
 * label run for each match whose first group names a known key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using System.Text.RegularExpressions;
using INPUT.Pdf;
using INPUT.Properties;

namespace INPUT.Services.Workflows.History;

public partial class HistoryNodeDescriptor
{
    private IEnumerable<PdfTextRun> InternalBuildTextElementsFromTokenString(string tokenString, string pattern)
    {
        var index = 0;
        foreach (Match match in Regex.Matches(tokenString, pattern))
        {
            yield return (PdfTextRun)tokenString.Substring(index, match.Index - index);

            // An unknown token name yields nothing, so that token is dropped.
            if (Enum.TryParse<LocalizationKey>("StatusHistoryToken" + match.Groups[1].Value + "Style", out var key))
            {
                yield return new PdfTextRun(Loc.GetString(key), PdfFontStyle.Label);
            }

            index = match.Index + match.Length;
        }

        // The trailing text, or the whole string when nothing matched.
        yield return (PdfTextRun)tokenString.Substring(index);
    }
}
