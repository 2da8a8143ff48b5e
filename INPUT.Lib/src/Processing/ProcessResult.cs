/*
 * Carries the outcome of processing one input: the input, its metadata, and either the files
 * produced or the errors raised. The primary constructor leaves both lists and both strings empty.
 * The longer constructors each fill one list plus the output directory and validation status.
 * IsSuccess looks only at Errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.Execution;
using INPUT.Lib.Models;

namespace INPUT.Lib.Processing;

public record ProcessResult(FileSystemInfo InputFile, ExportableFfmpegMetadata Metadata)
{
    public FileSystemInfo InputFile { get; init; } = InputFile;
    public ExportableFfmpegMetadata Metadata { get; init; } = Metadata;
    public List<FileInfo> ProcessedFiles { get; } = [];
    public List<ExecutionError> Errors { get; } = [];
    public string ValidationStatus { get; } = string.Empty;
    public string OutputDirectory { get; } = string.Empty;
    /// <summary>
    /// No constructor sets this, so it stays null until a caller assigns it.
    /// </summary>
    public string DetectedFormat { get; set; }

    public ProcessResult(
        FileSystemInfo inputFile,
        IEnumerable<FileInfo> processedFiles,
        ExportableFfmpegMetadata metadata,
        string outputDirectory,
        string validationStatus = "") : this(inputFile, metadata)
    {
        ProcessedFiles = [.. processedFiles];
        Metadata = metadata;
        ValidationStatus = validationStatus;
        OutputDirectory = outputDirectory;
    }

    public ProcessResult(
        FileSystemInfo inputFile,
        IEnumerable<ExecutionError> errors,
        ExportableFfmpegMetadata metadata,
        string outputDirectory,
        string validationStatus = "") : this(inputFile, metadata)
    {
        ArgumentNullException.ThrowIfNull(errors);

        Errors = [.. errors];
        Metadata = metadata;
        ValidationStatus = validationStatus;
        OutputDirectory = outputDirectory;
    }

    /// <summary>
    /// True whenever Errors is empty, so a result from the processed-files constructor counts as
    /// success, and so does one built from an empty error sequence.
    /// </summary>
    public bool IsSuccess => Errors?.Count is 0;
}
