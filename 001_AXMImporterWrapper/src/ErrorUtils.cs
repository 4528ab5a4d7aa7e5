using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace AXMImporterWrapper
{
    /// <summary>
    /// The importer's log (written to the host's console) and the messages for the customer that an
    /// import logged; the failure handler posts no generic warning once one was logged.
    /// </summary>
    public static class ErrorUtils
    {
        private static readonly List<string> customerMessages = new List<string>();

        public static void log(string message)
        {
            Console.WriteLine("[AXMImporter] " + message);
        }

        public static void logError(string message, string customerMessage)
        {
            log(message);
            customerMessages.Add(customerMessage);
        }

        public static void logError(Exception exception, string customerMessage)
        {
            logError(exception.Message, customerMessage);
        }

        public static void logException(Exception exception)
        {
            log(exception.GetType().Name + ": " + exception.Message);
        }

        public static bool hasCustomerMsg()
        {
            return customerMessages.Count > 0;
        }

        /// <summary>
        /// Each import starts with no customer message.
        /// </summary>
        internal static void clearCustomerMsgs()
        {
            customerMessages.Clear();
        }

        public static void showErrorDialog(string title, string content)
        {
            TaskDialog dialog = new TaskDialog(title);
            dialog.MainContent = content;
            dialog.Show();
        }
    }
}
