/*
 * Managed wrapper for a grating, a specialised plate. Create builds the native grating from a 3D
 * polyline and wraps the returned pointer. The three Set methods each turn one boolean property
 * on, with no way to turn it off through them.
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
	public partial class Grating : Plate
	{
		public enum eConnectorType
		{
			kNone,
			kDatabaseDefined,
			kCustom,
			kFromList
		}

		public enum eGratingType
		{
			kStandard,
			kVariable,
			kBar
		}

		public override FilerObject.eObjectType Type()
		{
			return FilerObject.eObjectType.kGrating;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool IsKindOf(FilerObject.eObjectType objType)
		{
			if (objType == FilerObject.eObjectType.kGrating)
			{
				return true;
			}
			return base.IsKindOf(objType);
		}

		internal unsafe Grating(ASObjectsAPI.FilerObject* pTrueObj)
			: base(pTrueObj)
		{
		}

		internal Grating()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		/// <summary>
		/// Returns null when the native create call gives back a null pointer; otherwise that
		/// pointer becomes the wrapped object of a new Grating.
		/// </summary>
		public static unsafe Grating Create(Polyline3d poly)
		{
			Grating result = null;
			ASObjectsAPI.Grating* ptr = Module1.CreateGrating((AstGeomPolyline3d*)poly.Native);
			if (ptr != null)
			{
				result = new Grating((ASObjectsAPI.FilerObject*)ptr);
			}
			return result;
		}

		public void SetUseStandardHatch()
		{
			IsUsingStandardHatch = true;
		}

		public void SetTopOnUpperPlane()
		{
			IsTopOnUpperPlane = true;
		}

		public void SetMatCoatDbDefined()
		{
			IsMatCoatDbDefined = true;
		}

		public override void Accept(IVisitor visitor)
		{
			visitor.visit_Grating(this);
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
