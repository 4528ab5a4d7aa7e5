/*
 * Managed wrapper for a user-defined connection, a passive construction object: it reports its
 * object type, answers type-family questions, dispatches to a visitor and forwards disposal to its
 * base class.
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

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
	public partial class UserDefinedConnection : PassiveConstructionObject
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kUserDefinedConnection;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kUserDefinedConnection)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe UserDefinedConnection(ASObjectsAPI.FilerObject* pTrueObject)
			: base(pTrueObject)
		{
		}

		public UserDefinedConnection()
		{
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_UserDefinedConnection(this);
		}

		private void ReleaseNativeObject()
		{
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
