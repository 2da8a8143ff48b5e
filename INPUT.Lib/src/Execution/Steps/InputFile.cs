/*
 * Pairs a source media path with its per-file CSV hash report.
 */
namespace INPUT.Lib.Execution.Steps;
public record InputFile(string InputFilePath, string CsvReportPath);
