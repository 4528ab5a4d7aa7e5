using System;
using System.IO;
using System.Text;
using ATFRevitWCFInterface;

namespace ATFRevitBroker
{
    /// <summary>
    /// A WCF Interface for use on the Broker side when
    /// waiting for Progress messages (and other 'feedback') from the RcHost to arrive.
    /// </summary>
    public class RceHostMessaging
        : IRceHostToBroker
    {
        public void ReportProgress( string message, ProgressStyle progressStyle )
        {
            using ( TextColor.Yellow )
                Report( message, progressStyle, Console.Out );
        }

        public void ReportError( string message, ProgressStyle progressStyle )
        {
            using ( TextColor.Red )
                Report( message, progressStyle, Console.Error );
        }

        /// <summary>
        /// The none style drops every message, while the base64 style encodes the UTF-8 bytes,
        /// for example "ok" becomes "b2s=", so every character reaches the reader intact.
        /// </summary>
        private static void Report( string message, ProgressStyle progressStyle, TextWriter writer )
        {
            switch ( progressStyle )
            {
                case ProgressStyle.none:
                    return;

                case ProgressStyle.base64:
                    byte[] bytes = Encoding.UTF8.GetBytes( message );
                    message = Convert.ToBase64String( bytes );
                    break;
            }

            // The encoding is set before each write so that non-ASCII text survives on the
            // console.
            Console.OutputEncoding = Encoding.UTF8;
            writer.WriteLine( message );
        }
    }
}
