/*
 * Turns a two-argument command line into two read-only paths, the client executable first and the
 * download results second. Parse accepts exactly two arguments and reports any other count as an
 * UpdateException with InvalidCommandArguments.
 */
using System;
namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// Convenience class containing strings for the command line args.
    /// </summary>
    internal class CommandLineArgs
    {
        public const int ExpectedArgumentCount = 2;
        public readonly string ClientExecutablePath;
        public readonly string DownloadResultsPath;

        /// <summary>
        /// Private, so Parse is the only way to build an instance.
        /// </summary>
        private CommandLineArgs(string clientExecutablePath, string downloadResultsPath)
        {
            ClientExecutablePath = clientExecutablePath;
            DownloadResultsPath = downloadResultsPath;
        }

        public static CommandLineArgs Parse(string[] commandLineArguments)
        {
            // Ensure that the correct number of arguments are provided.
            int count = commandLineArguments.Length;
            if (count != ExpectedArgumentCount)
            {
                throw new UpdateException(UpdateError.InvalidCommandArguments);
            }

            // Parse out the command parameters.
            try
            {
                // The elements are taken as given, so an empty path passes through unchanged.
                string clientExecutablePath = commandLineArguments[0];
                string downloadResultsPath = commandLineArguments[1];
                return new CommandLineArgs(clientExecutablePath, downloadResultsPath);
            }
            catch (Exception e)
            {
                // The caught exception's message is kept as the detail text of the
                // UpdateException.
                throw new UpdateException(UpdateError.InvalidCommandArguments, e.Message);
            }
        }
    }
}
