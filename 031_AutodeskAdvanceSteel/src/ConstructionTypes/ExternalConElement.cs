/*
 * Managed ExternalConElement type layered on ActiveConstructionElement. It reports
 * kExternalConElement as its type, answers type queries by matching its own kind before deferring
 * up the chain, and dispatches to the visitor's ExternalConElement handler. Disposal is forwarded
 * unchanged to the base.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Utils;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
/// <summary>
/// This class describes the main alias and features of ExternalConElement entity.
/// </summary>
public partial class ExternalConElement : ActiveConstructionElement
{


    public override FilerObject.eObjectType Type()
    {
        return FilerObject.eObjectType.kExternalConElement;
    }


    /// <param name = "objType">[IN] a type to check </param>
    /// <returns>bool</returns>
        [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
        // Only an exact kExternalConElement match is decided here. Every other kind is answered by
        // the inherited IsKindOf.
        if (objType == FilerObject.eObjectType.kExternalConElement)
        {
            return true;
        }
        else
        {
            return base.IsKindOf(objType);
        }
    }

    /// <summary>
    /// The native filer object pointer goes straight to the base constructor; this class stores no
    /// pointer of its own.
    /// </summary>
    unsafe public ExternalConElement(ASObjectsAPI.FilerObject* pFilerObj)
     : base(pFilerObj)
    {
    }



    public override void Accept(IVisitor visitor)              
    {
        visitor.visit_ExternalConElement(this);
    }

            /// <summary>
            /// Both branches forward the same disposing flag to the base, which performs the
            /// release.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            base.Dispose(true);
        }
        else
        {
            base.Dispose(false);
        }
    }



} // ExternalConElement
} // namespace
