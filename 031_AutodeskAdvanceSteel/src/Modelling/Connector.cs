/*
 * Managed wrapper for a connector element derived from AtomicElement. It reports kConnector as its
 * type, answers IsKindOf for kConnector before asking the base chain, and routes visitors to
 * visit_Connector. Its only constructor wraps a native pointer, and disposal forwards to the base
 * class.
 */
using System;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Exceptions;
using Autodesk.AdvanceSteel.Geometry;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Connector : AtomicElement
    {
        unsafe public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kConnector;
        }

        /// <summary>
        /// For example, IsKindOf(kConnector) returns true here, while any other type is decided by
        /// AtomicElement.IsKindOf.
        /// </summary>
        unsafe public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            if (objType == FilerObject.eObjectType.kConnector)
            {
                return true;
            }
            return base.IsKindOf(objType);
        }

        /// <summary>
        /// This internal constructor is the only one, so code outside this assembly cannot create a
        /// Connector directly.
        /// </summary>
        unsafe internal Connector(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj)
        {}

        unsafe private void destroyManagedMembers()
        {}

        /// <summary>
        /// The visitor's connector-specific method receives this object.
        /// </summary>
        unsafe public override void Accept(IVisitor visitor)
        {
            visitor.visit_Connector(this);
        }

        /// <summary>
        /// The finally block still runs after the return, so manual disposal calls
        /// base.Dispose(true) and never base.Dispose(false). The collector path calls only
        /// base.Dispose(false).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        ///Dispose support
        unsafe protected override void Dispose(bool isManual)
        {
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory
                /// and make a call to the base class

                try
                {
                    return;
                }
                finally
                {
                    ///Call the parent class to dispose explicitly
                    base.Dispose(true);
                }
            }

            base.Dispose(false);
        }
    }
}
