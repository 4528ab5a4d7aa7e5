/*
 * Managed wrapper for a straight weld pattern; it identifies itself as kWeldStraight and otherwise
 * supplies type-chain checks, visitor dispatch and disposal.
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
	public class WeldLine : WeldPattern
	{
		/// <summary>
		/// The type reported is kWeldStraight, so code that switches on Type() must use that value
		/// for WeldLine objects.
		/// </summary>
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kWeldStraight;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kWeldStraight)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe WeldLine(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal WeldLine()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_WeldLine(this);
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
