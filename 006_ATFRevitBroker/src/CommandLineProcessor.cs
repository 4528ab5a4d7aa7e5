/*
 * Turns the raw command-line array into one HostCommand. The first argument, lower-cased, picks
 * the command, and the remaining arguments go to that command's constructor, which parses and
 * validates them. Program builds this processor, calls Process once and then runs the returned
 * command. An unknown or missing first argument yields a UsageCommand.
 */
using System.Collections.Generic;
using System.Linq;
using ATFRevitBroker.Commands;

namespace ATFRevitBroker
{
    /// <summary>
    /// Instantiates a command based on the command line arguments.
    /// To add a new command, create a new command source file in the Commands subfolder, and add a case to the switch statement below.
    /// </summary>
    internal sealed class CommandLineProcessor
    {
        /// <summary>
        /// When args is empty, Command and Args stay null. Otherwise Args holds everything after
        /// the first element, or an empty list when nothing follows it.
        /// </summary>
        public CommandLineProcessor( string[] args )
        {
            if ( args.Length >= 1 )
            {
                // Lower-casing with the invariant culture makes the match case-insensitive, so
                // "Open" and "OPEN" both reach the "open" case.
                Command = args[ 0 ].ToLowerInvariant();
                if ( args.Length > 1 )
                    Args = args.Skip( count: 1 ).ToList();
                else
                    Args = new List<string>();
            }
        }

        private List<string> Args { get; }

        private string Command { get; }

        public override string ToString()
        {
            // Joins the arguments that follow the command name, separated by spaces; the command
            // name itself is left out.
            return string.Join( separator: " ", values: Args );
        }

        /// <summary>
        /// Instantiate a HostCommand subclass instance based on the contents of Args.
        /// </summary>
        public HostCommand Process()
        {
            // A null Command, from an empty argument array, matches no case and goes to default.
            switch ( Command )
            {
                case "init":
                    return new RceInitHostCommand( Args );

                case "open":
                    return new OpenRvtHostCommand( Args );

                case "save":
                    return new SaveRvtHostCommand( Args );

                case "create3dview":
                    return new Create3dViewHostCommand( Args );

                case "views":
                    return new Available3DViewsCommand( Args );

                case "image":
                    return new ImageHostCommand( Args );

                case "translate":
                    return new TranslateHostCommand( Args );

                case "incrementaltranslate":
                    return new IncrementalTranslateHostCommand( Args );

                case "close":
                    return new CloseRvtHostCommand( Args );

                case "info":
                    return new InfoCommand( Args );

                case "references":
                    return new GetReferencesCommand( Args );

                case "viewinfo":
                    return new ViewInfoHostCommand( Args );

                case "excludecategories":
                    return new ExcludeCategoriesCommand( Args );

                case "shutdown":
                    return new ShutdownHostCommand( Args );

                case "creatervt":
                    return new CreateRvtHostCommand( Args );

                case "updatervt":
                    return new UpdateRvtHostCommand( Args );

                case "version":
                    return new VersionHostCommand( Args );

                case "gettranslationinfo":
                    return new GetTranslationInfoCommand( Args );

                // Any unrecognised name, and the no-argument case, produce a UsageCommand. It
                // receives the same remaining arguments, which are null when there were none.
                default:
                    return new UsageCommand( Args );
            }
        }
    }
}
