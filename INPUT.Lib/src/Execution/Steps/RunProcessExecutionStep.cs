/*
 * Runs an external process for a step. Subclasses supply the arguments container and the
 * executable, and may hook retries, per-line handling, output processing and a final AfterExecute.
 * Each attempt builds the arguments and runs the process through the process manager while holding
 * an execution handle from the context. It collects capped output and parses progress from each
 * line. Failures are logged, and a disk-full message is sent when the output or an IOException
 * shows it. Other exceptions set a Failed state and show an error dialog.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps;

public abstract partial class RunProcessExecutionStep : ExecutionStep
{
	private readonly IProcessManager _processManager;
	private readonly ICoreDialogService _dialogService;
	private readonly IMessenger _messenger;
	private readonly ILogger _logger;
	protected ILocalizer Localizer { get; }

	/// <summary>
	/// When true, a non-zero exit code is not logged as an error, but the disk-full check still
	/// runs.
	/// </summary>
	protected bool SuppressProcessFailedLogs { get; set; }

	protected RunProcessExecutionStep(IProcessManager processManager, ICoreDialogService dialogService, ILocalizer stringLocalizer, IMessenger messenger, ILogger logger)
	{
		_processManager = processManager;
		_dialogService = dialogService;
		_messenger = messenger;
		_logger = logger;
		Localizer = stringLocalizer;
	}

	protected override async Task ExecuteImpl(ExecutionContext context)
	{
		// Progress is reset to 0 before any attempt.
		ReportProgress(0, context);

		int exitCode;
		RunProcessResult? ffmpegResult = null;

		try
		{
			CancellationToken token;

			do
			{
				// The token is fetched again on every attempt, so an override of GetToken can give
				// each retry its own token.
				token = GetToken(context);

				if (GetArgumentsContainer(context) is { } container)
				{
					string executable = GetExecutable(container);
					string arguments = container.BuiltArgument;

					ProgressData progress = new();
					RunProcessRequest request = new(executable, arguments, context, progress);
					(exitCode, string output) = ffmpegResult = await RunProcess(request, token).ConfigureAwait(false);

					// A non-zero exit that comes with a cancelled token is not treated as an error
					// here.
					if (exitCode != 0 && !token.IsCancellationRequested)
					{
						if (!SuppressProcessFailedLogs)
						{
							_logger.LogError("Failed with exit code ({exitCode}) {executable} {arguments}", exitCode, executable, arguments);
						}

						if (NoSpaceLeft().IsMatch(ffmpegResult.Output))
						{
							_messenger.Send(new DiskFullMessage());
						}
					}
				}
				else
				{
					// With no arguments container, nothing is run and the attempt counts as a
					// success.
					exitCode = 0;
				}
			}
			while (ShouldRetry(exitCode, ffmpegResult?.Output, context));

			// State follows only the exit code of the last attempt.
			State = exitCode == 0 ? ExecutionState.Success : ExecutionState.Failed;

			// Output is processed only when the token of the last attempt was not cancelled.
			if (!token.IsCancellationRequested)
			{
				await ProcessOutput(ffmpegResult?.Output, exitCode, context).ConfigureAwait(false);
			}
		}
		catch (OperationCanceledException)
		{
			// HAPPY
		}
		catch (IOException ex) when (PathHelper.IsDiskFull(ex))
		{
			// A disk-full IO error only sends the message, with no log entry and no dialog.
			_messenger.Send(new DiskFullMessage());
		}
		catch (Win32Exception)
		{
			// Any Win32Exception raised in the try block is reported with the too-many-characters
			// texts and two suggested solutions.
			context.LogError(new ExecutionError(LocalizationKey.RunProcessExecution_Error_TooManyCharacters_Title_Text, GetLocalizedString(LocalizationKey.RunProcessExecution_Error_TooManyCharacters_Description_Text), Localizer, [
				GetLocalizedString(LocalizationKey.RunProcessExecution_Error_TooManyCharacters_SuggestedSolution1_Text),
				GetLocalizedString(LocalizationKey.RunProcessExecution_Error_TooManyCharacters_SuggestedSolution2_Text)]));

			State = ExecutionState.Failed;
		}
		catch (Exception ex)
		{
			State = ExecutionState.Failed;
			_logger.LogError(ex, "Error running process");
			await _dialogService.ShowMessageAsync(GetLocalizedString(LocalizationKey.RunProcessExecution_Error_Default_Title_Text),
				GetLocalizedString(LocalizationKey.RunProcessExecution_Error_ExecutingWorkflow_Message_Text)).ConfigureAwait(false);
		}

		// AfterExecute runs after every path above, including cancellation and the caught errors.
		await AfterExecute(context).ConfigureAwait(false);
	}

	protected abstract string GetExecutable(ArgumentsContainer container);

	protected abstract ArgumentsContainer? GetArgumentsContainer(ExecutionContext context);

	/// <summary>
	/// This is matched against the joined output only after a non-zero, uncancelled exit.
	/// </summary>
	[GeneratedRegex("No space left on device")]
	private static partial Regex NoSpaceLeft();

	protected virtual async Task<RunProcessResult> RunProcess(RunProcessRequest request, CancellationToken token)
	{
		(string? executable, string? arguments, ExecutionContext? context, ProgressData? progressData) = request;

		using IDisposable? handle = await context.GetExecutionHandle(executable).ConfigureAwait(false);

		// Output is capped: the first 1000 lines are kept, the next line is replaced by a
		// truncation note, and all later lines are dropped, so at most 1001 entries remain.
		ConcurrentQueue<string> output = new();

		int exitCode = await _processManager.RunProcessAsync(executable, arguments, line =>
		{
			if (output.Count == 1_000)
			{
				output.Enqueue("Output truncated for being too long...");
			}
			else if (output.Count < 1000)
			{
				output.Enqueue(line);
			}

			// Empty lines are still stored, but they skip progress parsing and ProcessLine.
			if (string.IsNullOrEmpty(line))
			{
				return;
			}

			FfmpegOutputParsingService.UpdateProgressData(line, progressData);

			if (progressData.PercentComplete is { } progress)
			{
				ReportProgress(progress, context);
			}

			ProcessLine(line, context);
		}, token)
		.ConfigureAwait(false);

		// Lines are joined with no separator into one string for the result.
		string rawOutput = string.Join(string.Empty, output);
		return new RunProcessResult(exitCode, rawOutput);
	}

	protected virtual bool ShouldRetry(int exitCode, string? rawOutput, ExecutionContext context)
	{
		// By default an attempt is never repeated.
		return false;
	}

	protected record RunProcessRequest(string Executable, string Arguments, ExecutionContext Context, ProgressData Progress);

	protected record RunProcessResult(int ExitCode, string Output);

	protected virtual CancellationToken GetToken(ExecutionContext context) => context.Token;

	protected virtual void ProcessLine(string? line, ExecutionContext context)
	{
		// OPTIONAL
	}

	protected virtual Task AfterExecute(ExecutionContext context) => Task.CompletedTask;

	private string GetLocalizedString(LocalizationKey key) => Localizer.GetString(key);

	protected virtual Task ProcessOutput(string? output, int exitCode, ExecutionContext context) => Task.CompletedTask;
}
