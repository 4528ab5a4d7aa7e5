using System;

using System.Runtime;

namespace Autodesk.AdvanceSteel.Exceptions
{

    /// <summary>
    /// API exception whose message comes from a numeric code.
    /// </summary>
    public class ASAPIException : System.Exception, System.IDisposable
    {
        /// <summary>
        /// The code is converted to a message before the base constructor runs, so Message is fixed
        /// at construction.
        /// </summary>
        public ASAPIException(int nCode) : base( messageFor(nCode))
        {
        }

        public ASAPIException() : base()
        {
        }

        /// <summary>
        /// Same lookup as the constructor, for any code, without needing a new exception.
        /// </summary>
        public string getExceptionMessage( int nCode)
        {
            return messageFor(nCode);
        }

        /// <summary>
        /// Only code 100 has text. Any other code, including 0 and negatives, gives an empty
        /// string.
        /// </summary>
        private static string messageFor(int nCode)
        {
            string retStr = "";
            switch (nCode)
            {
                case 100:
                    retStr = "Compound elements are already created.";
                    break;
                default:
                    retStr = "";
                    break;

            }
            return retStr;
        }

        //this is here to implement the functionality of the
        //destructor, kept for our internal use only
        unsafe private void destroyManagedMembers()
        {
        }

        ///Dispose support
        protected virtual void Dispose(bool isManual)
        {
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory

                destroyManagedMembers();
            }
        }

        ///Called explicitly. Must be called for st managed dll unload
        public void Dispose()
        {
            // SuppressFinalize follows the explicit dispose so no later finalizer pass repeats it.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }

}
