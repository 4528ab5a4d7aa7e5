/// <summary>
/// Static hooks that the other classes call to report errors and status.
/// </summary>
public class Logger
    {
        public static void reportError(string error)
        {
        }

        public static void reportStatus(string status)
        {
        }


    }
