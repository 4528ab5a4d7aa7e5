/*
 * Managed wrapper for a user-defined connection instance, an auto construction object. Besides the
 * type, visitor and disposal plumbing shared with its sibling classes, it exposes one native flag,
 * AllowObjectModification. That flag is read and written through Module1 on the native pointer
 * held by the base class.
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
	public partial class UserDefinedConnectionInstance : AutoConstructionObject
	{
		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kUserDefinedConnectionInstance;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kUserDefinedConnectionInstance)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		/// <summary>
		/// Neither accessor makes a native call when the base pointer is null: the getter then
		/// returns false and the setter drops the value.
		/// </summary>
		public unsafe bool AllowObjectModification
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				ASObjectsAPI.FilerObject* m_pFilerObject = base.m_pFilerObject;
				bool result = false;
				if (m_pFilerObject != null)
				{
					result = Module1.GetAllowObjectModification((ASObjectsAPI.UserDefinedConnectionInstance*)m_pFilerObject);
				}
				// GC.KeepAlive keeps this wrapper reachable until the native call has returned, so
				// it cannot be collected and finalized while the raw pointer taken from it is
				// still in use.
				GC.KeepAlive(this);
				return result;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				ASObjectsAPI.FilerObject* pFilerObject = base.m_pFilerObject;
				if (pFilerObject != null)
				{
					Module1.SetAllowObjectModification((ASObjectsAPI.UserDefinedConnectionInstance*)pFilerObject, value);
				}
				GC.KeepAlive(this);
			}
		}

		internal unsafe UserDefinedConnectionInstance(ASObjectsAPI.FilerObject* pTrueObject)
			: base(pTrueObject)
		{
		}

		public UserDefinedConnectionInstance()
		{
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_UserDefinedConnectionInstance(this);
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
