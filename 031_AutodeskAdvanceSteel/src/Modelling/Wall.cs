/*
 * Managed wrapper for a wall built on PlateBase. Besides type identification, visitor dispatch and
 * disposal, it adds two-argument GetLinearEnds and SetLinearEnds overloads. These forward to
 * three-argument versions with false as the last argument.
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
	public partial class Wall : PlateBase
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kWall;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kWall)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe Wall(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal Wall()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		/// <summary>
		/// Forwarding with a fixed false means this overload always uses that setting; call the
		/// three-argument form to pass true.
		/// </summary>
		public void GetLinearEnds(out Point3d ptStart, out Point3d ptEnd)
		{
			GetLinearEnds(out ptStart, out ptEnd, false);
		}

		public void SetLinearEnds(Point3d ptStart, Point3d ptEnd)
		{
			SetLinearEnds(ptStart, ptEnd, false);
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_Wall(this);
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
