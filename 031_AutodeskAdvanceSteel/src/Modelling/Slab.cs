/*
 * Managed wrapper for a slab built on PlateBase, adding only type identification, visitor dispatch
 * and disposal.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.Modelling
{
	public class Slab : PlateBase
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kSlab;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kSlab)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		/// <summary>
		/// Wraps an existing native object; the parameterless constructor is internal, so code
		/// outside the assembly cannot call it.
		/// </summary>
		internal unsafe Slab(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal Slab()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_Slab(this);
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
