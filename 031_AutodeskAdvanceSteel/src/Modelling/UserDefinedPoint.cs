/*
 * Managed wrapper for a user-defined point, an active construction element, giving its object
 * type, its type chain, visitor dispatch and disposal.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Modelling
{
	public partial class UserDefinedPoint : ActiveConstructionElement
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kUserDefinedPoint;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kUserDefinedPoint)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe UserDefinedPoint(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal UserDefinedPoint()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		/// <summary>
		/// Double dispatch: the visitor receives a call typed for this class, so it needs no type
		/// test.
		/// </summary>
		public override void Accept(IVisitor visitor)
		{
			visitor.visit_UserDefinedPoint(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				try
				{
					ReleaseNativeObject();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
