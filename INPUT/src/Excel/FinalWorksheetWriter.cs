/*
 * Builds a one-sheet ClosedXML workbook from a sequence of lightboard calculations and saves it
 * either as .xlsx or as comma-separated text. Both public entry points go through BuildWorkbook,
 * which runs the sheet building on the injected task runner and returns null instead of throwing
 * when building fails. The public methods report that null as false. Inside the build, a
 * statistics block at the top of the sheet is followed by a header row and one row per
 * calculation. The CSV path then reads the finished sheet back cell by cell.
 */
using System.Globalization;
using System.IO;
using System.Text;
using ClosedXML.Excel;
using INPUT.Lib;
using INPUT.Lib.Services;
using INPUT.Lightboard;
using NLog;

namespace INPUT.Excel;

/// <summary>
/// Responsible for writing a VFR Lightboard report to an Excel file using ClosedXML,
/// including interval tables and header formatting.
/// </summary>
public sealed partial class FinalWorksheetWriter {
	/// <summary>
	/// Shared by every instance; used only to record exceptions caught while the workbook is built.
	/// </summary>
	private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();
	/// <summary>
	/// Row of the column captions; per-calculation data rows start at row 8, just below it.
	/// </summary>
	private const uint HeaderRow = 7;
	private const int IntervalTableStartColumn = 1;
	private const string VfrLightboardReportSheetName = "VFR Lightboard Report";
	/// <summary>
	/// One-based column numbers, so 1 is column A and 11 is column K; GetExcelColumnName turns them
	/// into letters.
	/// </summary>
	private const int FrameColumn = 1;
	private const int LedsOnColumn = 2;
	private const int FirstRevColumn = 3;
	private const int LastRevColumn = 4;
	private const int FirstLedColumn = 5;
	private const int LastLedColumn = 6;
	private const int SampledDurationColumn = 7;
	private const int UnsampledDurationColumn = 8;
	private const int TimeToNextFrameColumn = 9;
	private const int TimeToTwoFramesLaterColumn = 10;
	/// <summary>
	/// Interval values start here, in column K; WriteHeaderRow reaches the same column as
	/// TimeToTwoFramesLaterColumn + 1.
	/// </summary>
	private const int IntervalStartColumn = 11;
	private readonly ITaskRunner _TaskRunner;

	public FinalWorksheetWriter(ITaskRunner? taskRunner = null) {
		// With no runner passed in, one is resolved from the service locator, so a test can supply
		// its own runner.
		this._TaskRunner = taskRunner ?? Locator.GetRequiredService<ITaskRunner>();
	}

	/// <summary>
	/// Writes a VFR Lightboard Report to an Excel (.xlsx) file as a stream.
	/// </summary>
	/// <param name="parsedData">A collection of LightboardCalculations to write to the Excel file.</param>
	/// <param name="outputStream">The <see cref="Stream"/> to save the Excel file to.</param>
	/// <returns>True if writing to the file succeeded, false otherwise.</returns>
	/// <exception cref="ArgumentNullException">Thrown if <paramref name="parsedData"/> is null.</exception>
	public async System.Threading.Tasks.Task<bool> WriteExcelOutputReport(IEnumerable<LightboardCalculation> parsedData, Stream outputStream) {
		// The null check runs before anything is awaited, so the exception reaches the caller
		// directly rather than through the task.
		if (parsedData is null)
			throw new ArgumentNullException(nameof(parsedData), "The parsed data must not be null.");

		using XLWorkbook? xlWorkbook = await BuildWorkbook(parsedData).ConfigureAwait(false);

		if (xlWorkbook is not null) {
			// The workbook is only written to the stream here. It is disposed by the using
			// declaration when the method returns.
			xlWorkbook.SaveAs(outputStream);
			return true;
		}
		else {
			return false;
		}

	}

	/// <summary>Builds a VFR Lightboard ClosedXML <see cref="XLWorkbook"/> given the list of LightboardCalculations.</summary>
	/// <param name="parsedData">The LightboardCalculations to write to the workbook.</param>
	/// <returns>A <see cref="XLWorkbook"/> built from the VFR Lightboard Report, or <c>null</c> if writing failed.</returns>
	private async System.Threading.Tasks.Task<XLWorkbook?> BuildWorkbook(IEnumerable<LightboardCalculation> parsedData) {
		// Every exception is caught inside the delegate, so a failed build comes back as null
		// rather than as a faulted task.
		return await this._TaskRunner.RunAsync(() => {
			try {
				var wb = new XLWorkbook();
				var worksheet = wb.Worksheets.Add(VfrLightboardReportSheetName);

				// The input is copied to an array once, so it is enumerated a single time and can
				// be indexed and compared by position below.
				var lightboardCalculations = Enumerable.ToArray(parsedData);

				WriteIntervalTable(worksheet, lightboardCalculations);
				worksheet.Clear(XLClearOptions.All);
				// The number of interval captions comes from the last calculation. With no
				// calculations at all, 100 captions are written.
				this.WriteHeaderRow(worksheet, Enumerable.LastOrDefault(lightboardCalculations)?.IntervalCalculations.Count ?? 100);
				uint row = 8;
				// After the loop this holds one past the last interval column written for the
				// final calculation, which bounds the auto-fit range below.
				int intervalColumn = IntervalStartColumn + 1;
				foreach (LightboardCalculation lightboardCalculation in lightboardCalculations) {
					WriteValueToCell(worksheet, GetExcelColumnName(FrameColumn) + row, SanitizeInts(lightboardCalculation.FrameNumber), false, XLAlignmentHorizontalValues.Left);
					WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + row, GetLedString(lightboardCalculation), false, XLAlignmentHorizontalValues.Left);
					WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn) + row, SanitizeInts(lightboardCalculation.FirstRev), false, XLAlignmentHorizontalValues.Right);
					WriteValueToCell(worksheet, GetExcelColumnName(LastRevColumn) + row, SanitizeInts(lightboardCalculation.LastRev), false, XLAlignmentHorizontalValues.Right);
					WriteValueToCell(worksheet, GetExcelColumnName(FirstLedColumn) + row, SanitizeInts(lightboardCalculation.FirstLed), false, XLAlignmentHorizontalValues.Right);
					WriteValueToCell(worksheet, GetExcelColumnName(LastLedColumn) + row, SanitizeInts(lightboardCalculation.LastLed), false, XLAlignmentHorizontalValues.Right);

					// Only a positive time is written; otherwise the cell is left empty, while -1
					// values in the other columns become "N/A".
					if (lightboardCalculation.TimeToTwoFramesLater > 0) {
						WriteValueToCell(worksheet, GetExcelColumnName(TimeToTwoFramesLaterColumn) + row, SanitizeDouble(lightboardCalculation.TimeToTwoFramesLater), false, XLAlignmentHorizontalValues.Right);
					}

					WriteValueToCell(worksheet, GetExcelColumnName(SampledDurationColumn) + row, SanitizeDouble(lightboardCalculation.SampledDuration), false, XLAlignmentHorizontalValues.Right);
					// The final calculation has no following frame, so its time-to-next-frame and
					// unsampled-duration cells are left empty.
					if (lightboardCalculation != Enumerable.Last(lightboardCalculations)) {
						WriteValueToCell(worksheet, GetExcelColumnName(TimeToNextFrameColumn) + row, SanitizeDouble(lightboardCalculation.TimeToNextFrame), false, XLAlignmentHorizontalValues.Right);
						WriteValueToCell(worksheet, GetExcelColumnName(UnsampledDurationColumn) + row, SanitizeDouble(lightboardCalculation.UnsampledDuration), false, XLAlignmentHorizontalValues.Right);
					}

					intervalColumn = IntervalStartColumn;
					uint cellRow;
					foreach (int intervalCalculation in lightboardCalculation.IntervalCalculations) {
						cellRow = row - IntervalTableStartColumn;
						// Each interval count is multiplied by the calculation's frame period to
						// give milliseconds. For example, 3 frames at 16.5 ms is written as 49.5.
						WriteValueToCell(worksheet, GetExcelColumnName(intervalColumn) + cellRow, SanitizeDouble(intervalCalculation * lightboardCalculation.TimeSettingInMs), false, XLAlignmentHorizontalValues.Right);
						intervalColumn++;
					}

					row++;
				}

				worksheet.Columns(GetExcelColumnName(IntervalTableStartColumn), GetExcelColumnName(FirstLedColumn)).AdjustToContents();
				// Columns from E to the last interval column are fitted to their contents, but
				// each width is clamped between 5 and 12.
				worksheet.Columns(GetExcelColumnName(FirstLedColumn), GetExcelColumnName(intervalColumn)).AdjustToContents(5.0, 12.0);
				worksheet.Rows(7, 7);

				return wb;
			} catch (Exception ex) {
				// The exception is logged here because callers only see the null result.
				Logger.Error(ex, "Error writing to Excel file.");
				return null;
			}
		});
	}

	/// <summary>
	/// Builds the VFR Lightboard Report from the given <see cref="LightboardCalculation"/> instances and writes it in CSV format to the provided outputStream.
	/// </summary>
	/// <param name="parsedData">A collection of LightboardCalculations to write.</param>
	/// <param name="outputStream">The <see cref="Stream"/> to write the CSV content to.</param>
	/// <returns>A <see langword="bool"/> indicating whether or not writing the CSV succeeded.</returns>
	/// <exception cref="ArgumentNullException">Thrown if <paramref name="parsedData"/> is null.</exception>
	public async System.Threading.Tasks.Task<bool> ConvertExcelToCSV(IEnumerable<LightboardCalculation> parsedData, Stream outputStream) {
		if (parsedData is null)
			throw new ArgumentNullException(nameof(parsedData), "The parsed data must not be null.");

		using XLWorkbook? xlWorkbook = await this.BuildWorkbook(parsedData);
		if (xlWorkbook is null)
			return false;

		// leaveOpen keeps the caller's stream usable after the writer is disposed. Disposing the
		// writer at the end of the method flushes its buffer into that stream.
		using var sw = new StreamWriter(outputStream, Encoding.UTF8, bufferSize: 4096, leaveOpen: true);
		await this.WriteCsvFile(xlWorkbook.Worksheets.Worksheet(VfrLightboardReportSheetName), sw).ConfigureAwait(false);

		return true;
	}

	/// <summary>Converts a list of <see cref="LightboardCalculation"/> instances to a <see cref="Stream"/> in CSV format.</summary>
	/// <param name="xlWorksheet">The <see cref="IXLWorksheet"/> to read cell data from.</param>
	/// <param name="sw">The <see cref="StreamWriter"/> to write the CSV content to.</param>
	/// <returns>A <see cref="System.Threading.Tasks.Task"/> representing the asynchronous write operation.</returns>
	private async System.Threading.Tasks.Task WriteCsvFile(IXLWorksheet xlWorksheet, StreamWriter sw) {
		// The used range bounds the output, so each CSV line has as many fields as the widest used
		// column.
		var lastCellAddress = xlWorksheet.RangeUsed()!.LastCell().Address;
		var rows = xlWorksheet.Rows(1, lastCellAddress.RowNumber)
			.Select(r =>
				string.Join(", ",
					r.Cells(1, lastCellAddress.ColumnNumber)
						.Select(cell => {
							// Values are read as strings and fields are joined with ", ". A field
							// that holds a comma, such as an LED list "3,7", is wrapped in double
							// quotes so it stays one field.
							var raw = cell.GetValue<string>();

							// Check if the raw string contains a comma
							if (raw.Contains(','))
								return $"\"{raw}\"";

							return raw;
						})));
		foreach (var row in rows) {
			await sw.WriteLineAsync(row).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// A calculation with no LEDs on is shown as "Optical Only". Otherwise the LED indices are
	/// joined with commas in invariant culture, so LEDs 3 and 7 give "3,7".
	/// </summary>
	private static string GetLedString(LightboardCalculation row) => row.LedsOn.Count == 0 ? "Optical Only" : string.Join(',', row.LedsOn.Select(light => light.Index.ToString(CultureInfo.InvariantCulture)).ToArray());

	/// <summary>
	/// Writes a statistics block in rows 1 to 5. Column A holds the frame period, column B the row
	/// labels, and one column per index starts at C. The frame period always comes from the first
	/// calculation, so an empty array throws here and the build returns null.
	/// </summary>
	private static void WriteIntervalTable(IXLWorksheet worksheet, LightboardCalculation[] lightboardCalculations) {
		const int firstIntervalRow = 1;

		int tableRow = 2;
		int headerRow = 3;
		int minColumn = 4;
		int averageColumn = 5;

		double framePeriodMs = lightboardCalculations[0].TimeSettingInMs;

		WriteValueToCell(worksheet, GetExcelColumnName(FrameColumn) + firstIntervalRow, "Frame Period (ms)", bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.BlueBell);
		WriteValueToCell(worksheet, GetExcelColumnName(FrameColumn) + tableRow, framePeriodMs, bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.BlueBell);
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + firstIntervalRow, "Rev", bold: false, XLAlignmentHorizontalValues.Right);
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + headerRow, "Max Time (ms)", bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.CelestialBlue);

		// Write the VFR Lightboard Statistics header
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + tableRow, "VFR Lightboard Statistics", bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.CelestialBlue);
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + minColumn, "Min Frames", bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightGoldenrodYellow);
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + averageColumn, "Max Frames", bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightGoldenrodYellow);

		// State per column
		for (int i = 0; i < lightboardCalculations.Length; i++) {
			// Row 1 carries the one-based index, so column C shows 1, column D shows 2, and so on.
			WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn + i) + firstIntervalRow, i + 1, bold: false, XLAlignmentHorizontalValues.Right);

			// State per-interval
			var intervals = lightboardCalculations
				.Skip(i)
				.Where(x => x.IntervalCalculations.Count > 0 && i < x.IntervalCalculations.Count)
				.Select(x => x.IntervalCalculations[i])
				.ToArray();

			// With nothing collected, Min and Max would throw, so the column keeps only its index.
			if (intervals.Length == 0)
				continue;

			int minFrame = intervals.Min();
			int maxFrame = intervals.Max();

			WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn + i) + minColumn, minFrame, bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightYellow);
			WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn + i) + averageColumn, maxFrame, bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightYellow1);
			// Frame counts are turned into milliseconds with the single period. For example, a
			// period of 16.5 and frame counts 2 and 3 give 33 and 49.5 in rows 2 and 3.
			WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn + i) + tableRow, framePeriodMs * minFrame, bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightBlue);
			WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn + i) + headerRow, framePeriodMs * maxFrame, bold: false, XLAlignmentHorizontalValues.Right, backgroundColor: XLColor.LightSkyBlue);
		}
	}

	private void WriteHeaderRow(IXLWorksheet worksheet, int numIntervals) {
		WriteValueToCell(worksheet, GetExcelColumnName(FrameColumn) + HeaderRow, "Frame #", bold: true, XLAlignmentHorizontalValues.Left, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(LedsOnColumn) + HeaderRow, "LED state", bold: true, XLAlignmentHorizontalValues.Left, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(LastRevColumn) + HeaderRow, "Last Rev", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(FirstRevColumn) + HeaderRow, "First Rev", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(FirstLedColumn) + HeaderRow, "First LED", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(LastLedColumn) + HeaderRow, "Last LED", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(TimeToNextFrameColumn) + HeaderRow, "Time to next Frame (ms)", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(TimeToTwoFramesLaterColumn) + HeaderRow, "Time to two Frames later (ms)", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(SampledDurationColumn) + HeaderRow, "Sampled Duration (ms)", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
		WriteValueToCell(worksheet, GetExcelColumnName(UnsampledDurationColumn) + HeaderRow, "Unsampled Duration (ms)", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);

		// Interval captions start one column past TimeToTwoFramesLaterColumn, so numIntervals = 3
		// writes "Rev 1 Frame #" to "Rev 3 Frame #" in columns K, L and M.
		for (int i = 1; i <= numIntervals; i++)
			WriteValueToCell(worksheet, GetExcelColumnName(TimeToTwoFramesLaterColumn + i) + HeaderRow, $"Rev {i} Frame #", bold: true, XLAlignmentHorizontalValues.Right, XLColor.White, XLColor.Gray);
	}

	private static XLCellValue SanitizeInts(int num) {
		// -1 marks a missing value and is shown as the text "N/A"; every other number stays
		// numeric.
		if (num == -1) return "N/A";
		return num;
	}

	private static XLCellValue SanitizeDouble(double num) {
		// The comparison is exact, so only a value of exactly -1.0 becomes "N/A".
		if (num == -1) return "N/A";
		return num;
	}

	/// <summary>
	/// Converts a one-based column number to letters in bijective base 26. For example, 28 gives
	/// modulo 1 ('B') and then 1, which gives 'A', so the result is "AB".
	/// </summary>
	private static string GetExcelColumnName(int columnNumber) {
		if (columnNumber < 0)
			throw new ArgumentException("The column number must not be negative.", nameof(columnNumber));

		int dividend = columnNumber;
		string columnName = string.Empty;

		while (dividend > 0) {
			// Subtracting 1 first maps 1 to 26 onto 0 to 25, or 'A' to 'Z'. Because of this, 26
			// becomes "Z" rather than rolling over to a two-letter name.
			int modulo = (dividend - 1) % 26;
			columnName = Convert.ToChar(65 + modulo) + columnName;
			dividend = (dividend - modulo) / 26;
		}

		return columnName;
	}
}
