/*
 * Merges several per-file frame hash CSV reports into one side-by-side CSV report. Each input gets
 * a block of five columns, and row N holds the Nth data line of every report, so shorter reports
 * leave blank cells. The step first reads every report into an in-memory grid. It writes the
 * output file, headers first, only if at least one data row was read. It finishes with Success
 * whether or not a file was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using INPUT.Lib.Properties;
using LocalizationKey = INPUT.Lib.Properties.LocalizationKey;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps;
/// <summary>
/// Each InputFile pairs a source media path, which is printed in the report header, with the CSV
/// report whose lines are merged.
/// </summary>
public class FrameMd5ConcatenationExecutionStep : ExecutionStep, IHaveOutputPath {
    List<InputFile> _InputFilePaths;
    ILocalizer _StringLocalizer;

    readonly ILogger _Logger;

    public FrameMd5ConcatenationExecutionStep(List<InputFile> inputFilePaths, string outputFilePath, ILogger<FrameMd5ConcatenationExecutionStep> logger, ILocalizer stringLocalizer) {
        _InputFilePaths = inputFilePaths;
        _StringLocalizer = stringLocalizer;
        _Logger = logger;
        OutputPath = outputFilePath;
    }

    public string OutputPath { get; private set; }
    
    protected override Task ExecuteImpl(ExecutionContext context) {
        // Without an output path the step logs a localized error and returns without setting
        // State.
        if (string.IsNullOrEmpty(OutputPath)) {
            context.LogError(
                new ExecutionError(
                    LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Title_Text,
                    _StringLocalizer.GetString(LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Message_Text),
                    _StringLocalizer,
                    _StringLocalizer.GetString(LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Suggestion_Text)));
            return Task.CompletedTask;
        }

        // The sum is five columns per input: three filled cells and two blank spacers. With two
        // inputs this gives 10.
        int columns = (_InputFilePaths.Count * 3) + (2 * _InputFilePaths.Count);

        // Zero-based index of the current input; it selects that input's five-column block in
        // every row.
        int stream = 0;

        // Rows are shared across all inputs and created on demand, so the grid is as tall as the
        // longest report.
        List<List<string>> rows = new List<List<string>> ();
        foreach (InputFile input in _InputFilePaths) {
            // Only a log entry is made here; the reader below is still opened on the same path.
            if (!File.Exists(input.CsvReportPath)) {
                _Logger.ErrorFileNotFound(input.CsvReportPath);
            }

            using (var stream_reader = new StreamReader(input.CsvReportPath)) {
                // Counts only data lines, so comment lines do not leave gaps in the rows.
                int position = 0;
                while (!stream_reader.EndOfStream) {
                    string? line = stream_reader.ReadLine();

                    if (line != null && !line.StartsWith("#", StringComparison.Ordinal)) //is not a comment
                    {
                        // A data line needs at least six comma-separated fields, because field 5
                        // is read as the hash and field 0 as the frame number.
                        string[] parts = line.Split(',').Select(value => value.Trim()).ToArray();
                        string hash = parts[5];
                        string frameNumber = parts[0];
                        //write stuff from this data into their spots

                        if (rows.Count <= position)
                        {
                            // New rows are filled with nulls across every input's block, and these
                            // are later written as empty cells.
                            rows.Add(new string[columns].ToList());
                        }

                        // For the second input (stream 1), the cells are 5, 6 and 7. Cells 8 and 9
                        // stay empty.
                        rows[position][(stream * 5) + 0] = hash;
                        rows[position][(stream * 5) + 1] = frameNumber;
                        rows[position][(stream * 5) + 2] = position.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        position++;
                    }
                }
            }

            stream++;
        }
        if (rows.Count > 0) {
            using (var writer = new StreamWriter(OutputPath)) {
                // Trailing commas pad each title line to the table width, so spreadsheet tools see
                // a consistent column count.
                writer.WriteLine("Contoso Investigate Frame Hash Report" + RepeatString(",", columns));
                writer.WriteLine(RepeatString(",", columns));

                for (int i = 0; i < _InputFilePaths.Count; i++) {
                    writer.WriteLine(string.Create(System.Globalization.CultureInfo.InvariantCulture, $"File {i + 1}: ") + _InputFilePaths[i].InputFilePath + RepeatString(",", columns));
                }

                writer.WriteLine(RepeatString(",", columns));

                StringBuilder columnTypes = new StringBuilder();
                StringBuilder columnHeaders = new StringBuilder();

                for (int i = 0; i < _InputFilePaths.Count; i++) {
                    columnTypes.Append(System.Globalization.CultureInfo.InvariantCulture, $"FILE {i + 1}");
                    // With one input, 3 commas follow the label. With several inputs, 5 follow it.
                    if (_InputFilePaths.Count > 1) {
                        columnTypes.Append(RepeatString(",", 5));
                    }
                    else {
                        columnTypes.Append(RepeatString(",", 3));
                    }
                    columnHeaders.Append($"Hash,Stream,Frame Number,{RepeatString(",", 2)}");
                }

                writer.WriteLine(columnTypes.ToString());
                writer.WriteLine(columnHeaders.ToString());

                foreach (List<string> row in rows) {
                    StringBuilder sb_local = new StringBuilder();
                    foreach (string column in row) {
                        // Every cell, including the last, is followed by a comma, so a two-input
                        // row ends with ten commas.
                        sb_local.Append((string.IsNullOrEmpty(column) ? string.Empty : column) + ",");
                    }
                    writer.WriteLine(sb_local);
                }
            }
        }

        // This point is also reached when no rows were read and no file was written.
        State = ExecutionState.Success;
        return Task.CompletedTask;
    }

    /// <summary>
    /// For example, RepeatString(",", 3) gives ",,,", and a count of zero gives an empty string.
    /// </summary>
    static string RepeatString(string value, int count)
        => new StringBuilder(value.Length * count).Insert(0, value, count).ToString();
}
