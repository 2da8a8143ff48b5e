/*
 * Rewrites AviSynth input arguments in an option list so each one points at a newly written .avs
 * script that wraps the original path in DirectShowSource. ModifyArguments collects the input
 * arguments and returns early when none is an AviSynthInputFileArgument. For each one it asks
 * CreateAviSynthFile for a script in the temp manager's directory. It then swaps the argument's
 * Value for that script's path, quoted when the argument is value-only.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace INPUT.Lib.Arguments
{
    internal class UseAviSynthArgumentModifier : IArgumentsModifier
    {
        public UseAviSynthArgumentModifier(ITempFileManager tempFileManager, ILogger logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        }

        private ILogger Logger { get; }
        private ITempFileManager TempFileManager { get; }

        //Note: Modifies the argument list in place
        public void ModifyArguments(List<IOption> options)
        {
            var inputOptions = options
                                .OfType<IFfmpegInputArgument>()
                                .ToList<IOption>();

            // When no option is an input argument, the first option is checked instead; an empty
            // list makes First throw InvalidOperationException.
            if (inputOptions.Count == 0)
            {
                inputOptions.Add(options.First());
            }

            if (inputOptions.All(x => x is not AviSynthInputFileArgument)) { return; }

            // ToList takes a snapshot of the matches before each Value is changed in place; the
            // option list keeps its order.
            foreach (var particularOption in inputOptions.OfType<AviSynthInputFileArgument>().ToList())
            {
                var aviPathAndFileName = CreateAviSynthFile(particularOption.Value);
                // Value-only arguments get the path wrapped in double quotes; switched arguments
                // take it bare.
                particularOption.Value = particularOption.ValueOnly ? "\"" + aviPathAndFileName + "\"" : aviPathAndFileName;
            }
        }

        private string CreateAviSynthFile(string inputFilePath)
        {
            var tempDirectoryInfo = new DirectoryInfo(TempFileManager.GetTempDirectory());

            //Return a path in the temp directory with a '.avs' extension to clean up later.
            var fileInfo = tempDirectoryInfo.NewRandomFile();

            //Ensure that the '.avs' extension is applied
            var aviPathAndFileName = Path.ChangeExtension(fileInfo.FullName, "avs");

            // Only IOException is caught and logged, and the path is returned either way, so the
            // argument is rewritten even if the write failed.
            try
            {
                File.WriteAllText(aviPathAndFileName, $"DirectShowSource(\"{inputFilePath}\")");
            }
            catch (IOException ex)
            {
                Logger.LogError(ex, "Failed to create AVI Synth file");
            }
            return aviPathAndFileName;
        }
    }
}
