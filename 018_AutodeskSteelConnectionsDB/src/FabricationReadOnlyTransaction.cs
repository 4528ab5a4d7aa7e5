namespace Autodesk.SteelConnectionsDB
{
    using System;
    using Autodesk.AdvanceSteel.DocumentManagement;
    using Autodesk.Revit.DB;
    using Document = Autodesk.Revit.DB.Document;
    using DocumentManagement = Autodesk.AdvanceSteel.DocumentManagement;

    /// <summary>
    /// Counts nested read-only scopes through the shared TransInfo and always allows nesting, even
    /// inside a write transaction.
    /// </summary>
    class FabricationReadOnlyTransaction : IDisposable
    {
        #region Fields
        /// <summary>
        /// used to access a model for steel data
        /// </summary>
        private DocumentAccess _da;

        /// <summary>
        /// attachments of the document, needed to finish the transaction
        /// </summary>
        private SteelAttDocument _att;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">The Revit document that has attached geometry.</param>
        public FabricationReadOnlyTransaction(Document doc) {

            // We can create IN SYNC only read transactions, but not neccesarily one
            _att = SteelModelManager.Instance.GetAttachments(doc);
            if (_att != null) {
                SteelAttDocument.TransactionInfo ti = _att.TransInfo;
                if (ti != null) {
                    // We can have more read transactions so we need to count them
                    ti.Embedded++;
                } else {
                    // It could be the first one (or at least no transactions in place)
                    _att.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = true, Embedded = 1 };
                }

                DocumentManagement.Document asDoc = _att.ASDoc;
                // Assumes ASDoc is present when attachments exist; unlike
                // FabricationOnlyTransaction, it is not null-checked.
                _da = new DocumentManagement.DocumentAccess(asDoc, true, false); // we know this is a read only access - no need for changes propagation
            }
        }
        #endregion

        #region Internal Methods
        private void FinishTransaction() {
            if (_da != null) {
                try {
                    _da.Dispose();

                    // The counter is released only after the access is disposed; if Dispose
                    // throws, the counter is not decremented.
                    SteelAttDocument.TransactionInfo ti = _att.TransInfo;
                    if (ti != null) {
                        if (ti.Embedded == 1) {
                            // The last scope removes TransInfo, so a later write transaction can
                            // start.
                            _att.TransInfo = null; // the last open transaction is finished
                        } else {
                            ti.Embedded--;
                        }
                    } else {
                        SCAssert.Assert(false, "Missing transaction information.");
                    }
                } catch(Exception) {
                    _da = null;
                    throw;
                }

                _da = null;
            }
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// destructor - finish transaction
        /// </summary>
        /// <param name="disposing">true if explicit disposing was required</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue) {
                FinishTransaction();
                disposedValue = true;
            }
        }

        /// <summary>
        /// Public method for this IDisposable implementation.
        /// </summary>
        public void Dispose() {
            Dispose(true);
        }
        #endregion
    }
}
