/*
 * Entry point of the broker: it builds a command from the arguments, applies its cancellability
 * setting, runs it and maps the outcome to the process exit code. Success returns 0. Each failure
 * prints a short message to standard error and returns the exception's HResult.
 */
using System;
using System.ServiceModel;
using ATFRevitBroker.Commands;
using ATFRevitWCFInterface;

namespace ATFRevitBroker
{
    internal static class Program
    {
        [STAThread]
        private static int Main( string[] args )
        {
            try
            {
                // Determine what command is required and the parameter(s) it requires
                var proc = new CommandLineProcessor( args );
                // Create an instance of the required command
                var commandRunner = proc.Process();
                // Called before ExecuteCommand so the setting is in place while the command runs.
                commandRunner.SetCancellability();
                commandRunner.ExecuteCommand();
                return 0;
            }
            catch ( FaultException<RceProcessingFault> rceFault )
            {
                using ( TextColor.Red )
                {
                    Console.Error.WriteLine( $"{rceFault.Message}" );
                }
                return rceFault.HResult;
            }
            catch ( FaultException<ExceptionDetail> faultException )
            {
                using ( TextColor.Red )
                {
                    Console.Error.WriteLine( $"{faultException.Reason}" );
                }
                return faultException.HResult;
            }
            catch ( CommunicationException communicationException )
            {
                using ( TextColor.Red )
                {
                    Console.Error.WriteLine( $"{communicationException.GetType().Name}" );
                }
                return communicationException.HResult;
            }
            catch ( TimeoutException timeoutException )
            {
                using ( TextColor.Red )
                {
                    // A new TimeoutException supplies the default timeout text, so the caught
                    // exception's own message is not shown.
                    Console.Error.WriteLine( $"{new TimeoutException().Message}" );
                }
                return timeoutException.HResult;
            }
            catch ( Exception ex )
            {
                using ( TextColor.Red )
                {
                    // When an inner exception exists, only its type name is printed. Otherwise the
                    // line reads like "0x80070002: " followed by the message, for a file-not-found
                    // error.
                    var deepEx = ex.InnerException;
                    if ( deepEx != null )
                        Console.Error.WriteLine( $"{deepEx.GetType().Name}" );
                    else
                        Console.Error.WriteLine( $"0x{ex.HResult:x}: {ex.Message}" );
                }
                return ex.HResult;
            }
        }
    }
}
