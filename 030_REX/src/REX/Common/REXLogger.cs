using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using Autodesk.REX.Framework;

namespace REX.Common
{
	#region REXLogger

	/// <summary>
	/// Process-wide logger reached through GetInstance; the static Log overloads all route to the
	/// one shared instance, and nothing here locks, so concurrent first calls may each build an
	/// instance.
	/// </summary>
	internal class REXLogger
	{
		public const string LOG_NAME = "Autodesk REX";
		public const string LOG_REX = "AREX";
		public const string LOG_REVIT = "Revit";
		public const string LOG_ENGINE = "Engine";

		/// <summary>
		/// Empty means no file logging; only the event log is written.
		/// </summary>
		private string fileRef = "";
		private string srcName = "";
		private static REXLogger instance = null;
		private static bool created = false;

		public enum LogCategory
		{
			NORMAL = 0,
			CRITICAL = 1
		};

		public enum Level
		{
			OFF = 0,
			CRITICAL = 1,
			ERROR = 2,
			WARNING = 3,
			NOTICE = 4,
			LOG = 5,
			DEBUG = 6
		};

		private Level lev;
		private String fmt = null;

		private Dictionary<Level, string> levMap;

		public Level LogLevel
		{
			get { return lev; }
			set { lev = value; }
		}

		public string Format
		{
			get { return fmt; }
			set { fmt = value; }
		}

		/// <summary>
		/// Resets level, prefix map and format, so every Set call discards a format or level given
		/// earlier unless that overload passes them again.
		/// </summary>
		public void Init()
		{
			LogLevel = Level.ERROR;

			levMap = new Dictionary<Level, string>();

			// No prefix is mapped for OFF, so a file write at that level throws
			// and ends in the catch below.
			levMap[Level.DEBUG] = "[D]";
			levMap[Level.LOG] = "[L]";
			levMap[Level.NOTICE] = "[N]";
			levMap[Level.WARNING] = "[W]";
			levMap[Level.ERROR] = "[E]";
			levMap[Level.CRITICAL] = "[C]";

			Format = "{date} {time} - {level} - {message}";
		}

		/// <summary>
		/// Lazily creates and initializes the instance on first use.
		/// </summary>
		public static REXLogger GetInstance()
		{
			if (!created)
			{
				instance = new REXLogger();
				instance.Init();
				created = true;
			}
			return instance;
		}

		/// <summary>
		/// Keeps the file path from an earlier Set, since Init does not clear fileRef.
		/// </summary>
		public static void Set(string src)
		{
			REXLogger.GetInstance().Init();
			REXLogger.GetInstance().setSource(src);
		}

		public static void Set(string src, string filename)
		{
			REXLogger.GetInstance().Init();
			REXLogger.GetInstance().fileRef = filename;
			REXLogger.GetInstance().setSource(src);
		}

		public static void Set(string src, string filename, string format)
		{
			REXLogger.GetInstance().Init();
			REXLogger.GetInstance().fileRef = filename;
			REXLogger.GetInstance().Format = format;
			REXLogger.GetInstance().setSource(src);
		}

		public static void Set(string src, string filename, string format, Level level)
		{
			REXLogger.GetInstance().Init();
			REXLogger.GetInstance().fileRef = filename;
			REXLogger.GetInstance().Format = format;
			REXLogger.GetInstance().LogLevel = level;
			REXLogger.GetInstance().setSource(src);
		}

		public static string FormatException(Exception ex)
		{
			return ex.Message + "; StackTrace: " + ex.StackTrace;
		}

		public static void Log(string msg)
		{
			REXLogger.GetInstance().LogTo(msg);
		}

		public static void Log(string msg, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(msg, onlyREX);
		}

		public static void Log(string msg, Exception ex)
		{
			REXLogger.GetInstance().LogTo(msg + ": " + FormatException(ex));
		}

		public static void Log(string msg, Exception ex, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(msg + ": " + FormatException(ex), onlyREX);
		}

		public static void Log(Level l, string msg)
		{
			REXLogger.GetInstance().LogTo(l, msg, LogCategory.NORMAL);
		}

		public static void Log(Level l, string msg, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(l, msg, LogCategory.NORMAL, onlyREX);
		}

		public static void Log(Level l, string msg, LogCategory cat)
		{
			REXLogger.GetInstance().LogTo(l, msg, cat);
		}

		public static void Log(Level l, string msg, LogCategory cat, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(l, msg, cat, onlyREX);
		}

		public static void Log(Level l, string msg, Exception ex)
		{
			REXLogger.GetInstance().LogTo(l, msg + ": " + FormatException(ex), LogCategory.NORMAL);
		}

		public static void Log(Level l, string msg, Exception ex, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(l, msg + ": " + FormatException(ex), LogCategory.NORMAL, onlyREX);
		}

		public static void Log(Level l, string msg, Exception ex, LogCategory cat)
		{
			REXLogger.GetInstance().LogTo(l, msg + ": " + FormatException(ex), cat);
		}

		public static void Log(Level l, string msg, Exception ex, LogCategory cat, bool onlyREX)
		{
			REXLogger.GetInstance().LogTo(l, msg + ": " + FormatException(ex), cat, onlyREX);
		}

		protected void LogTo(Level l, string msg, LogCategory cat)
		{
			this.LogTo(l, msg, cat, false);
		}

		/// <summary>
		/// Levels up to NOTICE go to the event log first; the file is written when the level is
		/// within LogLevel, or when the event log write failed, as a fallback.
		/// </summary>
		protected void LogTo(Level l, string msg, LogCategory cat, bool onlyREX)
		{
			// Only report an error if it has to do with REX? (discard REVIT specific messages)
			if (onlyREX && msg != null)
			{
				if (!msg.Contains("REX"))
					return;
			}

			// If the source is not set, default it to the name of the executing assembly
			if (srcName == "")
				setSource("");

			try
			{
				// Attempt to log to the event log.
				// If we were unable to write to the log though, then we are happy to still log into a file later on if there is one
				bool bLogEvent = true;
				if (l <= Level.NOTICE)		// For these errors, we need to log even if rex logging is disabled, depending on the preferences.
					bLogEvent = this.LogToEventLog(l, msg, cat, onlyREX);

				// If the error logged is greater than what we are looking for AND we have been able to log, then we have nothing to do for the file logger
				if (bLogEvent && l > this.LogLevel) return;

				if (fileRef != "")
				{
					// The format placeholders are plain text substitutions, so a message
					// containing "{date}" is not expanded again because message is replaced last.
					string s = Format;
					String d = DateTime.Now.ToShortDateString();
					String t = DateTime.Now.ToShortTimeString();

					s = s.Replace("{date}", d);
					s = s.Replace("{time}", t);
					s = s.Replace("{level}", levMap[l]);
					s = s.Replace("{message}", msg);

					// Opens and closes the file on every entry, so no handle is held between
					// calls.
					StreamWriter w;
					if (!(File.Exists(fileRef)))
						w = File.CreateText(fileRef);
					else
						w = File.AppendText(fileRef);

					w.WriteLine(s);
					w.Close();
				}
			}
			catch (Exception)
			{
				// A failure here is reported to the event log once and not retried to the file.
				this.LogToEventLog(Level.ERROR, "Write error to log file", LogCategory.NORMAL, false);
			}
		}

		protected bool LogToEventLog(Level l, String message, LogCategory cat)
		{
			return this.LogToEventLog(l, message, cat, false);
		}

		/// <summary>
		/// Returns false when the entry was filtered out or any step threw, which makes the caller
		/// fall back to the file.
		/// </summary>
		protected bool LogToEventLog(Level l, String message, LogCategory cat, bool onlyREX)
		{
			// Only report an error if it has to do with REX? (discard REVIT specific messages)
			if (onlyREX && message != null)
			{
				if (!message.Contains("REX"))
					return false;
			}

			try
			{
				// ENGLISH ONLY - Trying to create this EventLog for the first time : Requires admin privileges
				EventLog log = new EventLog();

				// Try to create the EventLog under the Autodesk REX name
				if (!EventLog.Exists(LOG_NAME) && !EventLog.SourceExists(LOG_REX))
				{
					// Create new EventLog category if needed
					EventSourceCreationData serviceLog = new EventSourceCreationData(LOG_REX, LOG_NAME);
					EventLog.CreateEventSource(serviceLog);

					// Mode to overwrite the app event logs automatically (by default : events older than seven days).
					log.Log = LOG_NAME;
					// Retention is set to one day, not the seven mentioned above.
					log.ModifyOverflowPolicy(OverflowAction.OverwriteOlder, 1 /*retention in days*/);
				}

				// Entries are always written under the LOG_REX source; srcName only appears as a
				// message prefix.
				log.Source = LOG_REX;
				log.Log = LOG_NAME;

				EventLogEntryType level = EventLogEntryType.Information;
				LogCategory category = cat;

				// Do not allow EventLog to differenciate more than ERROR and WARNING. Use 'CATEGORY' otherwise
				switch (l)
				{
					case Level.WARNING: level = EventLogEntryType.Warning; break;
					case Level.NOTICE: level = EventLogEntryType.Information; break;
					case Level.ERROR: level = EventLogEntryType.Error; break;
					case Level.CRITICAL: level = EventLogEntryType.Error; category = LogCategory.CRITICAL; break;
				}

				// The category number is the LogCategory value, so CRITICAL entries are told apart
				// from plain errors by category 1.
				log.WriteEntry(srcName + " - " + message, level, 0, (short)category);

				bool alwaysShowUnhandled = false;
				if (REXEnvironment.Current != null)
				{
					// The first call with no stored value writes 0, so the setting exists to be
					// edited afterwards; only an int equal to 1 turns it on.
					object oMonitorAllExceptions = REXEnvironment.Current.GetRegistryData("MonitorAllExceptions");
					if (oMonitorAllExceptions == null)
						REXEnvironment.Current.SetRegistryData("MonitorAllExceptions", 0);
					else
					{
						if (oMonitorAllExceptions is int)
							alwaysShowUnhandled = ((int)oMonitorAllExceptions) == 1;
					}
				}

				// CRITICAL always shows a dialog, which blocks the calling thread if the dialog is
				// modal.
				if (alwaysShowUnhandled || l == Level.CRITICAL)
					REXEnvironment.ShowLogDialog(message);

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Example: src "Foo" gives "AREX.Foo"; an empty src uses the executing assembly name
		/// instead.
		/// </summary>
		private void setSource( string src )
		{
			if (src == "")
			{
				var assm = Assembly.GetExecutingAssembly().GetName();
				src = assm.Name;
			}

			this.srcName = LOG_REX + "." + src;
		}

		/// <summary>
		/// Messages without an explicit level are logged at the current LogLevel, so they always
		/// pass the file filter.
		/// </summary>
		private void LogTo(string msg)
		{
			this.LogTo(lev, msg, LogCategory.NORMAL);
		}

		private void LogTo(string msg, bool onlyREX)
		{
			this.LogTo(lev, msg, LogCategory.NORMAL, onlyREX);
		}
	}

	#endregion REXLogger
}
