/*
 * Turns command line arguments into StartupOptions with System.CommandLine, returning defaults
 * without building a parser when there are no arguments. The options and the imports argument are
 * bound by name onto the StartupOptions instance that the handler captures.
 */
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.NamingConventionBinder;
using System.CommandLine.Parsing;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.CommandLine;

[SuppressMessage(
	"ReSharper",
	"UnusedAutoPropertyAccessor.Global",
	Justification = "Commands populate these properties")]
public static class StartupCommands
{
	/// <summary>
	/// Processes command line arguments.
	/// </summary>
	/// <param name="args">The command line arguments passed to the executable.</param>
	/// <returns>The parsed command line arguments, or default options if no arguments were passed.</returns>
	public static StartupOptions ProcessCommandLine(params string[] args)
	{
		if (args.Length == 0)
			return new StartupOptions();
		var rootCommand = new RootCommand("");
		rootCommand.Add(new Option<bool>("--new-instance"));
		rootCommand.Add(new Option<bool>("--new-instance-failed"));
		rootCommand.Add(new Option<string>("--tool"));
		rootCommand.Add(new Option<bool>("--enable-automation"));
		rootCommand.Add(CreateFileArgument());
		var options = new StartupOptions();
		// Invoke runs this handler synchronously, so options holds the bound values afterwards; if
		// parsing fails or help is shown, the handler does not run and the default instance is
		// returned.
		rootCommand.Handler = CommandHandler.Create<StartupOptions>(o => options = o);
		new CommandLineBuilder(rootCommand)
			.UseDefaults()
			.Build()
			.Invoke(args);
		return options;
	}

	internal static Argument CreateFileArgument()
	{
		// The custom parser passes every token value to StartupImports.Parse at once; isDefault
		// false keeps it from running as the default value.
		var argument = new Argument<StartupImports>(
			"imports",
			argResult => StartupImports.Parse(argResult.Tokens.Select(x => x.Value)),
			isDefault: false)
		{
			Arity = ArgumentArity.OneOrMore
		};
		argument.SetDefaultValueFactory(() => new StartupImports());
		return argument;
	}
}
