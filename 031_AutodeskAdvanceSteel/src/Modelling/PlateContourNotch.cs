/*
 * Managed wrapper for a contour notch on a plate, a kind of plate vertex feature; it only supplies
 * its object type, its place in the type chain, visitor dispatch and disposal.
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
	public class PlateContourNotch : PlateFeatVertex
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kPlateContourNotch;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kPlateContourNotch)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe PlateContourNotch(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal PlateContourNotch()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_PlateContourNotch(this);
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
