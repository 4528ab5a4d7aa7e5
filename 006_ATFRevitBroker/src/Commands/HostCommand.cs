/*
 * Turns a list of command-line arguments into command objects that either forward work to a host
 * through a lazily created RceConnectorProxy or run locally in the broker. Each command's
 * constructor checks its positional arguments first (file existence, output extension), then reads
 * every remaining argument as a switch into a case-insensitive dictionary, from which progress
 * style, view id, PID, language or timeout are taken. ExecuteCommand then uses only the values the
 * constructor left in protected properties, so construction must succeed before execution. Class
 * attributes mark whether a command needs no host (HostNotRequired) and whether it can be
 * cancelled (CancellableCommand), and SetCancellability reads both to decide which process id to
 * report to the host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
   /// <summary>
   /// Derived constructors validate their arguments and throw on bad input, so an instance that
   /// exists already holds everything its ExecuteCommand reads.
   /// </summary>
   internal abstract class HostCommand
   {
      #region Command interface

      public abstract void ExecuteCommand();

      #endregion

      #region Common

      /// <summary>
      /// Captured once per command instance; its Id is the value SetCancellability reports for
      /// cancellable commands.
      /// </summary>
      protected Process CurrentProcess { get; } = Process.GetCurrentProcess();

      protected HostCommand( List<string> args )
      {
         Args = args;
      }
      protected List<String> Args { get; private set; }

      protected RceConnectorProxy RceProxy
      {
         // The proxy is created on first access and then reused by the same command, so commands
         // that never touch RceProxy never create one.
         get { return m_rceConnectorProxy ?? ( m_rceConnectorProxy = new RceConnectorProxy() ); }
      }
      private RceConnectorProxy m_rceConnectorProxy;

      protected string RevitFileName { get; set; }
      /// <summary>
      /// The property is assigned before the check, and only existence is tested, not the
      /// extension.
      /// </summary>
      protected void ExtractRevitFileName( string fileName )
      {
         RevitFileName = fileName;
         if ( !File.Exists( RevitFileName ) )
         {
            throw new FileNotFoundException( "Cannot find file '" + RevitFileName + "'." );
         }
      }

      protected string OutputFileName { get; set; }
      /// <summary>
      /// The file need not exist. Path.GetExtension keeps the leading dot, so desiredExtension must
      /// include it: "out.JPG" against ".jpg" passes, while a name with no extension yields an
      /// empty string and throws.
      /// </summary>
      protected void ExtractOutputFileName( string fileName, string desiredExtension )
      {
         OutputFileName = fileName;

         string fileExtension = Path.GetExtension( OutputFileName );
         if ( !string.Equals( fileExtension, desiredExtension, StringComparison.OrdinalIgnoreCase ) )
         {
            throw new ArgumentOutOfRangeException( "extension", "Expected " + desiredExtension + " extension." );
         }
      }

      /// <summary>
      /// Matching uses the set's own comparer, so a set built with OrdinalIgnoreCase, as
      /// TranslateHostCommand builds it, accepts ".SAT" for ".sat".
      /// </summary>
      protected static void ValidateFileNameExtension( string fileName, HashSet<string> supportedExtensions )
      {
         string fileExtension = Path.GetExtension( fileName );
         if ( !supportedExtensions.Contains( fileExtension ) )
         {
            throw new ArgumentOutOfRangeException( "extension", "Expected " + string.Join( ", ", supportedExtensions ) + " extension." );
         }
      }

      protected ProgressStyle m_progressStyle { get; private set; }
      /// <summary>
      /// The key lookup is case-insensitive because the dictionary comes from
      /// ProcessOptionalArguments. A bare "/PROGRESS" has an empty value and falls to the default,
      /// giving plain; "/PROGRESS=false" or "=0" gives none; "=Base64" gives base64; any other
      /// value, such as "true" or "1", also gives plain; no key at all gives none.
      /// </summary>
      protected void ExtractProgress( IDictionary<string, string> optionals )
      {
         string value;
         if ( optionals.TryGetValue( "PROGRESS", out value ) )
         {
            switch ( value.ToLower() )
            {
               case "0":
               case "false":
                  m_progressStyle = ProgressStyle.none;
                  break;
               case "base64":
                  m_progressStyle = ProgressStyle.base64;
                  break;
               default:
                  m_progressStyle = ProgressStyle.plain;
                  break;
            }
         }
         else
         {
            m_progressStyle = ProgressStyle.none;
         }
      }

      #region Cancellability

      public void SetCancellability()
      {
         // since Process ID may be set after non-executable command,
         // need to check if this instance is actually executable
         var isExecutable = !Attribute.IsDefined( GetType(), typeof( HostNotRequiredAttribute ) );
         if ( isExecutable )
         {
            var isCancellable = Attribute.IsDefined( GetType(), typeof( CancellableCommandAttribute ) );
            // A command without HostNotRequired reports this process's id when it carries
            // CancellableCommand and 0 otherwise.
            RceProxy.SetBrokerProcessId( isCancellable ? CurrentProcess.Id : 0 );
         }
      }

      #endregion

      /// <summary>
      /// Every argument from startIndex onward must be a switch, or ExtractSwitch throws. Keys
      /// compare case-insensitively, so "/progress" and "/PROGRESS" both match, and a repeated key
      /// keeps its last value: "/PID=1 /PID=2" gives PID=2.
      /// </summary>
      protected static IDictionary<string, string> ProcessOptionalArguments( IList<string> args, int startIndex )
      {
         // A startIndex at or past the end of args returns an empty dictionary without throwing.
         var optional = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
         for ( int i = startIndex; i < args.Count; ++i )
         {
            string arg = args[ i ];
            string left;
            string right;
            ExtractSwitch( arg, out left, out right );
            optional[ left ] = right;
         }
         return optional;
      }

      protected static void ExtractSwitch( string arg, out string left, out string right )
      {
         // Trimming first lets "  /X=1 " parse; an empty or whitespace-only argument throws before
         // arg[0] is read.
         arg = arg.Trim();
         if ( string.IsNullOrWhiteSpace( arg ) )
         {
            throw new ArgumentOutOfRangeException();
         }

         left = null;
         right = null;

         char startCharacter = arg[ 0 ];
         switch ( startCharacter )
         {
            case '/':
            case '-':
               // Only one leading character is removed, so "--X" yields the key "-X".
               arg = arg.Substring( 1 );
               // Because the split is on every '=', a value cannot contain '=': "/A=b=c" gives
               // three parts and throws. "/A" and "/A=" both give an empty value, and "/=5" gives
               // an empty key.
               string[] pair = arg.Split( '=' );
               switch ( pair.Length )
               {
                  case 1:
                     right = string.Empty;
                     break;
                  case 2:
                     right = pair[ 1 ];
                     break;
                  default:
                     throw new ArgumentOutOfRangeException( "arg", "Command switch must contain single '='." );
               }
               left = pair[ 0 ];
               break;
            default:
               throw new ArgumentOutOfRangeException( "arg", string.Format( "Command switch should start from '-' or '/', not '{0}'.", startCharacter ) );
         }
      }

      protected string m_ViewId;

      /// <summary>
      /// Returns the text after "ViewId=", for example "/viewid=42" gives "42". A null or empty arg
      /// returns an empty string; any other key throws.
      /// </summary>
      protected static string ExtractViewId( string arg )
      {
         if (string.IsNullOrEmpty(arg))
         {
            return string.Empty;
         }

         string key, value;
         ExtractSwitch( arg, out key, out value );
         if ( !string.Equals( key, "ViewId", StringComparison.OrdinalIgnoreCase ) )
         {
            throw new ArgumentOutOfRangeException( "arg", "'ViewId' expected, not '" + key + "'." );
         }
         return value;
      }

      #endregion
   }

   [CancellableCommand]
   internal class ImageHostCommand : HostCommand
   {
      public ImageHostCommand( List<string> args )
         : base( args )
      {
         // Positional order is Revit file, .jpg output and the ViewId switch; switches start at
         // index 3.
         if ( Args.Count < 3 )
         {
            throw new ArgumentOutOfRangeException( "Args", "Revit file name, output file name, and viewId were expected." );
         }
         ExtractRevitFileName( Args[ 0 ] );
         ExtractOutputFileName( Args[ 1 ], ".jpg" );
         // Here the view id is a required positional switch, unlike TranslateHostCommand, which
         // reads it from the optional switches.
         m_ViewId = ExtractViewId( Args[ 2 ] );
         var optionals = ProcessOptionalArguments( Args, 3 );
         ExtractProgress( optionals );
      }

      public override void ExecuteCommand()
      {
         RceProxy.CreateImage( RevitFileName, OutputFileName, m_ViewId );
      }
   }

   [CancellableCommand]
   internal sealed class OpenRvtHostCommand : HostCommand
   {
      public OpenRvtHostCommand( List<string> args )
         : base( args )
      {
         if ( Args.Count == 0 )
         {
            throw new ArgumentOutOfRangeException( "Args", "Revit file name was expected." );
         }
         // Only the file name is positional; everything after it must be a switch.
         ExtractRevitFileName( Args[ 0 ] );
         IDictionary<string, string> optionals = ProcessOptionalArguments( Args, 1 );
         ExtractProgress( optionals );
      }

      public override void ExecuteCommand()
      {
         Console.WriteLine( Path.GetFileName( RevitFileName ) + " -> " );
         // SetProgress returns the style that was in effect, and that style is put back once the
         // open returns.
         var originalProgress = RceProxy.SetProgress( m_progressStyle );
         RceProxy.OpenRevitFile( RevitFileName );
         RceProxy.SetProgress( originalProgress );
         Console.WriteLine( "-> " + Path.GetFileName( RevitFileName ) + "." );
      }
   }

   [HostNotRequired]
   internal sealed class ShutdownHostCommand : HostCommand
   {
      public ShutdownHostCommand( List<string> args )
         : base( args )
      {
      }

      /// <summary>
      /// Catching EndpointNotFoundException lets SHUTDOWN finish quietly when no host endpoint
      /// answers.
      /// </summary>
      public override void ExecuteCommand()
      {
         Console.WriteLine( "Terminating RCE..." );
         try
         {
            RceProxy.Shutdown();
         }
         catch ( System.ServiceModel.EndpointNotFoundException )
         {
            // RCE is already shut down
         }
      }

   }

   [CancellableCommand]
   internal class InfoCommand : HostCommand
   {
      public InfoCommand( List<string> args )
         : base( args )
      {
         if ( Args.Count < 2 )
         {
            throw new ArgumentOutOfRangeException( "Args", "Revit file name and output file name were expected." );
         }
         ExtractRevitFileName( Args[ 0 ] );
         // Output must end in .xml; the statistics are written there by ExecuteCommand.
         ExtractOutputFileName( Args[ 1 ], ".xml" );
         var optionals = ProcessOptionalArguments( Args, 2 );
         ExtractProgress( optionals );
      }

      public override void ExecuteCommand()
      {
         RevitDocumentStatistics statistics = RceProxy.CaptureInfo( RevitFileName );
         // The statistics object returned by the proxy is serialized to XML at the validated
         // output path.
         XmlStringSerializer.WriteToFile( statistics, OutputFileName );
      }
   }


   /// <summary>
   /// Raised by TranslateHostCommand when the proxy's Translate returns false, so a failed
   /// translation surfaces as an exception instead of a silent result.
   /// </summary>
   internal sealed class TranslationFailedException : Exception
   {
      public TranslationFailedException()
         : base( "Translation failed." )
      {
      }
   }

   [CancellableCommand]
   internal sealed class TranslateHostCommand : HostCommand
   {
      public TranslateHostCommand( List<string> args )
         : base( args )
      {
         if ( Args.Count < 2 )
         {
            throw new ArgumentOutOfRangeException( "Args", "Revit file name and output file name were expected." );
         }
         ExtractRevitFileName( Args[ 0 ] );
         // Assigned directly instead of through ExtractOutputFileName, because several extensions
         // are allowed instead of one.
         OutputFileName = Args[ 1 ];
         var extensions = new HashSet<string>( StringComparer.OrdinalIgnoreCase )
         {
            ".atfx", ".sat", ".sab", ".smt", ".smb"
         };
         ValidateFileNameExtension( OutputFileName, extensions );
         IDictionary<string, string> optionals = ProcessOptionalArguments( Args, 2 );
         ExtractProgress( optionals );
         // When no ViewId switch is given, TryGetValue sets m_ViewId to null, and that null is
         // what Translate receives.
         optionals.TryGetValue("ViewId", out m_ViewId);
      }

      public override void ExecuteCommand()
      {
         Console.WriteLine( "Translating " + Path.GetFileName( RevitFileName ) + " -> " + Path.GetFileName( OutputFileName ) );
         bool ok = RceProxy.Translate( RevitFileName, OutputFileName, m_ViewId ) ;
         if ( !ok )
         {
            throw new TranslationFailedException();
         }
         Console.WriteLine( "Translated to " + Path.GetFileName( OutputFileName ) );
      }
   }

   [HostNotRequired]
   internal sealed class UsageCommand : HostCommand
   {
      public UsageCommand( List<string> args )
         : base( args )
      {
      }

      /// <summary>
      /// Prints the executing assembly's file name followed by fixed help text; it never touches
      /// RceProxy.
      /// </summary>
      public override void ExecuteCommand()
      {
         Console.WriteLine( Path.GetFileName( System.Reflection.Assembly.GetExecutingAssembly().CodeBase ) );
         Console.WriteLine( "Usage:" );
         Console.WriteLine( "* HELP" );
         Console.WriteLine( "     Prints this page" );
         Console.WriteLine( "* INIT path_to_RCE [/PID=pid] [/LANGUAGE=lcid] [/TIMEOUT=hh:mm:ss]" );
         Console.WriteLine( "     Initializes RCE" );
         Console.WriteLine( "* OPEN file.rvt [/PROGRESS]" );
         Console.WriteLine( "     Opens Revit file" );
         Console.WriteLine( "* CREATE3DVIEW file.rvt viewName [/PROGRESS]" );
         Console.WriteLine( "     Creates new 3D View" );
         Console.WriteLine( "* VIEWS file.rvt views.xml [/PROGRESS]" );
         Console.WriteLine( "     Writes the available 3D views to .xml file" );
         Console.WriteLine( "* IMAGE file.rvt file.jpg /ViewId=viewId [/PROGRESS]" );
         Console.WriteLine( "     Creates JPG image of the view in the Revit file" );
         Console.WriteLine( "* TRANSLATE file.rvt file.atfx [/ViewId=viewId] [/PROGRESS]" );
         Console.WriteLine( "     Translates Revit file" );
         Console.WriteLine( "* INCREMENTALTRANSLATE file.rvt file.ufcad snapshotstream.sss [/ModelSettings=modelsettings.atfxsettings] [/ViewId=viewId] [/PROGRESS]" );
         Console.WriteLine( "     Re-translates Revit file" );
         Console.WriteLine( "* CLOSE file.rvt" );
         Console.WriteLine( "     Closes Revit file" );
         Console.WriteLine( "* INFO  file.rvt info.xml [/PROGRESS]" );
         Console.WriteLine( "     Writes file statistics to .xml file");
         Console.WriteLine( "* REFERENCES file.rvt info.xml" );
         Console.WriteLine( "     Writes file references info to .xml file" );
         Console.WriteLine( "* VIEWINFO  file.rvt info.xml /ViewId=viewId [/PROGRESS]" );
         Console.WriteLine( "     Writes 3D view info (elements count, categories) to .xml file" );
         Console.WriteLine( "* EXCLUDECATEGORIES  file.rvt input.xml /ViewId=viewId [/PROGRESS]" );
         Console.WriteLine( "     Creates 3DView with the whole categories hidden" );
         // ATF to Revit commands:
         Console.WriteLine( "* CREATERVT file.rvt input.atfx [/Template=template.rte] [/Metric] [/DirectShapeCreationMode=1] [/Guid={guid}]" );
         Console.WriteLine( "     Creates Revit file from ATF file set" );
         Console.WriteLine( "* UPDATERVT file.rvt input.atfx [/DirectShapeCreationMode=1] [/Guid={guid}]" );
         Console.WriteLine( "     Updates Revit file from ATF file set" );

         // Collection of version info
         Console.WriteLine( "* GETTRANSLATIONINFO file.rvt translationInfo.xml [/Expanded]" );
         Console.WriteLine( "     Saves translation info (snapshot, settings, versions) into translationInfo.xml" );
         Console.WriteLine( "* VERSION [translationInfo.xml]" );
         Console.WriteLine( "     Reports version of the host + default settings for TranslationInfo, optionally" );

         Console.WriteLine( "* SHUTDOWN" );
         Console.WriteLine( "     Closes RCE" );
      }
   }


   [HostNotRequired]
   internal sealed class RceInitHostCommand : HostCommand
   {
      #region Derived

      private string RCEPath { get; set; }
      /// <summary>
      /// Null means the PID switch was absent; ExecuteCommand then passes 0.
      /// </summary>
      private int? HostPID { get; set; }
      private int? LanguageId { get; set; }
      /// <summary>
      /// Left at TimeSpan.Zero when no TIMEOUT switch is given, so ExecuteCommand passes 0 seconds.
      /// </summary>
      private TimeSpan ProcessingTimeout { get; set; }

      #endregion

      /// <summary>
      /// Args[0] must be an existing directory; PID, LANGUAGE and TIMEOUT come from the switches
      /// after it, and each one is validated only when present.
      /// </summary>
      public RceInitHostCommand( List<string> args )
         : base( args )
      {
         if ( Args.Count == 0 )
         {
            throw new ArgumentOutOfRangeException( "Args", "path_to_RCE was expected for INIT command." );
         }
         {
            string rceDirectoryPath = Args[ 0 ];
            {
               char[] invalidPathChars = Path.GetInvalidPathChars();
               // Strips trailing characters that Path.GetInvalidPathChars reports, so stray
               // trailing characters in the argument do not defeat the existence check.
               rceDirectoryPath = rceDirectoryPath.TrimEnd( invalidPathChars );
            }
            DirectoryInfo rceDirectoryInfo = new DirectoryInfo( rceDirectoryPath );
            if ( !rceDirectoryInfo.Exists )
            {
               throw new DirectoryNotFoundException( "Cannot find '" + rceDirectoryPath + "'" );
            }

            // FullName turns a relative path into an absolute one against the current directory.
            // This must be set before the LANGUAGE switch is validated, because ValidateLanguage
            // reads RCEPath.
            RCEPath = rceDirectoryInfo.FullName;
         }
         IDictionary<string, string> optionals = ProcessOptionalArguments( Args, 1 );
         {
            string parentPid;
            if ( optionals.TryGetValue( "PID", out parentPid ) )
            {
               HostPID = ValidatePid( parentPid );
            }
         }
         {
            string language;
            if ( optionals.TryGetValue( "LANGUAGE", out language ) )
            {
               LanguageId = ValidateLanguage( language );
            }
         }
         {
            string timeout;
            if ( optionals.TryGetValue( "TIMEOUT", out timeout ) )
            {
               ProcessingTimeout = ValidateTimeout( timeout );
            }
         }
      }

      /// <summary>
      /// TimeSpan.TryParse accepts forms beyond hh:mm: "00:01" is one minute and passes, "00:00:05"
      /// parses but is below the 10-second minimum and throws, and a bare "10" parses as ten days.
      /// </summary>
      private static TimeSpan ValidateTimeout( string timeout )
      {
         TimeSpan stopAfter;
         if ( !TimeSpan.TryParse( timeout, out stopAfter ) )
         {
            throw new ArgumentOutOfRangeException( "timeout", "Allowed format for timeout is 'hh:mm[:ss]]'" );
         }
         if ( stopAfter < TimeSpan.FromSeconds( 10.0 ) )
         {
            throw new ArgumentOutOfRangeException( "timeout", string.Format( "Minimal timeout, seconds: {0}", 10 ) );
         }
         return stopAfter;
      }

      /// <summary>
      /// Resolves the language against the RCE directory; an unresolved language throws instead of
      /// returning null.
      /// </summary>
      private int? ValidateLanguage( string language )
      {
         int? lcid = Utilities.FindLanguage( RCEPath, language );
         if ( !lcid.HasValue )
         {
            throw new InvalidOperationException( "Not supported language '" + language + "'." );
         }
         return lcid;
      }

      /// <summary>
      /// The string is looked up as a running process id; an unresolved id throws, so a stored
      /// HostPID always named a live process at parse time.
      /// </summary>
      private int? ValidatePid( string pid )
      {
         int? id = Utilities.FindProcess( pid );
         if ( !id.HasValue )
         {
            throw new InvalidOperationException( "Process with id=" + pid + " is not running." );
         }
         return id;
      }

      public override void ExecuteCommand()
      {
         Console.WriteLine( "Initializing RCE ..." );
         using ( TextColor.Yellow )
         {
            Console.WriteLine( "Caller:   " + ExtractCaller() );
            Console.WriteLine( "Language: " + ExtractLanguage() );
            Console.WriteLine( string.Format( "Timeout:  {0}", ProcessingTimeout ) );
         }
         // Absent PID and language become 0 through GetValueOrDefault. The cast to long truncates
         // the timeout, so 00:00:10.9 is sent as 10 seconds.
         RceHostExe.StartHost( RCEPath, HostPID.GetValueOrDefault(), LanguageId.GetValueOrDefault(), (long)ProcessingTimeout.TotalSeconds );
      }

      private string ExtractCaller()
      {
         if ( !HostPID.HasValue )
         {
            return "Not specified";
         }
         // Looks the process up again at print time; if it has exited since parsing, "Unknown" is
         // shown.
         var process = Utilities.FindProcess( HostPID.Value );
         return process == null ? "Unknown" : process.ProcessName;
      }

      private string ExtractLanguage()
      {
         if ( !LanguageId.HasValue )
         {
            return "Not specified";
         }
         // The LCID was already resolved by ValidateLanguage, and the culture's NativeName is only
         // printed.
         var culture = new System.Globalization.CultureInfo( LanguageId.Value );
         return culture.NativeName;
      }
   }
}
