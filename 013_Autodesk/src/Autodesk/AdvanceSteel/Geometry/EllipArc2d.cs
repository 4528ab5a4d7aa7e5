using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// This class depicts a segment of a two-dimensional ellipse, referred to as an Ellipse Arc. The class is derived from GeCurve2d.
	///  An arc is defined by the following characteristics:
	///	   a center of the ellipse
	///	   the orientation of the ellipse
	///	   radii along the major and minor axes   
	///  the start and end angle
	///  direction eith clockwise or counterclockwise	
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.Curve2d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.Point2d"/>
	public partial class EllipArc2d : Curve2d
	{	   
		/// <summary>This enumerated data type categorizes across the different lengths of arcs as follows: FullEllipse - The ellipse has no boundary and represents a full ellipse; SimpleArc - A simple arc has a start and end point (the same convention is traditionally followed as in the traditional CAD approach to arcs); BadArc - The computational and mathematical properties of the elliptical arc are bad.</summary>
		public enum ArcType
		{
			/// <summary>
			/// The managed order must match the native values, because Type casts the native result
			/// straight to this enum: FullEllipse 0, SimpleArc 1, BadArc 2.
			/// </summary>
			FullEllipse,
			SimpleArc,
			BadArc
		}	
		
		/// exclude
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing) {
				// The try block is empty; it only keeps the same shape as the other curve
				// wrappers, while the base releases the native arc.
				try {
				} finally {
					base.Dispose(true);
				}
			} else {			
				base.Dispose(false);			
			}
		}
	
        /// <summary>
        /// This method determines if  the given point lies within the given tolerance <paramref name="tol"/>, kTrue is returned if it does, and kFalse is returned if it does not.	
        /// </summary>
        public unsafe bool IsInside(Point2d pt, Tol tol)
    	{
            // Reads through the base curve pointer cast to an elliptic arc; this is valid only
            // while the wrapper was created around such a native object.
            bool ret0 = Interoperability.Module1.td((AstGeomEllipArc2d*)m_pNative, pt.Native, tol.Native);
            GC.KeepAlive(this);
            return ret0;
	    }
        /// <summary>
        /// This method determines if the given angle <paramref name="vec"/>, with respect to <see cref="p:Autodesk.AdvanceSteel.Geometry.GeEllipArc2d_2.StartVector"/>, lies within the given tolerance <paramref name="tol"/>, kTrue is returned if it does, kFalse is returned if it does not.	
        /// </summary>
        public unsafe bool IsInAngleInterval(Vector2d vec, Tol tol)
    	{
            // The vector overload and the point overload share one native name and differ only by
            // argument type.
            bool ret0 = Interoperability.Module1.tc((AstGeomEllipArc2d*)m_pNative, vec.Native, tol.Native);
            GC.KeepAlive(this);
            return ret0;
	    }
        /// <summary>
        /// This method determines if  the given angle through point <paramref name="pt"/> lies within the angle range of this arc defined in this form of the methid in RADIANS.  Returns true if it is in the interval.	
        /// </summary>
        public unsafe bool IsInAngleInterval(Point2d pt, Tol tol)
    	{
            bool ret0 = Interoperability.Module1.tc((AstGeomEllipArc2d*)m_pNative, pt.Native, tol.Native);
            GC.KeepAlive(this);
            return ret0;
	    }

        /// <summary>
        /// This property gets the center point of the two-dimensional ellipse.	
        /// </summary>
        public unsafe Point2d Center { get {
	            Point2d point2d;
				point2d = new Point2d(Interoperability.Module1.sz((AstGeomEllipArc2d*)m_pNative));
				GC.KeepAlive(this);
				return point2d;
				}
		}
        /// <summary>
        /// This property gets the major radius of the two-dimensional ellipse.	
        /// </summary>
        public unsafe double MajorRadius { get {
	            double ret0;
				ret0 = Interoperability.Module1.sy((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return ret0;
				}
		}
        /// <summary>
        /// This property gets the minor radius of the two-dimensional ellipse.	
        /// </summary>
        public unsafe double MinorRadius { get {
	            double ret0;
				ret0= Interoperability.Module1.sx((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return ret0;
				}
		}
        /// <summary>
        /// This property gets the included angle of the arc - an arc from the ellipse.	
        /// </summary>
        public unsafe double IncludedAngle { get {
	            double ret0;
				// Returned in whatever angle unit native code uses; it is not converted here.
				ret0 = Interoperability.Module1.sw((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return ret0;
				}
		}
        /// <summary>
        /// This property gets the length of the perimiter around the entre ellipse.	
        /// </summary>
        public unsafe double FullLength { get {
	            double ret0;
				ret0 = Interoperability.Module1.sv((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return ret0;
				}
		}
        /// <summary>
        /// This property gets the normalized start radius GeVect2d.  This is the beginning of the defined arc, for which <see cref="p:Autodesk.AdvanceSteel.Geometry.GeEllipArc2d_2.IncludedAngle"/> and the <see cref="p:Autodesk.AdvanceSteel.Geometry.GeEllipArc2d_2.StartAngle"/> are determined. 	
        /// </summary>
        public unsafe Vector2d StartVector { get {
	            Vector2d vector2d;
				vector2d = new Vector2d(Interoperability.Module1.ss((AstGeomEllipArc2d*)m_pNative));
				GC.KeepAlive(this);
				return vector2d;
				}
		}
        /// <summary>
        /// This property gets the normalized major axis GeVect2d. It is equivalent to the GeEllipArc2d::StartVector.	
        /// </summary>
        public unsafe Vector2d MajorAxis { get {
	            Vector2d vector2d;
				vector2d = new Vector2d(Interoperability.Module1.sq((AstGeomEllipArc2d*)m_pNative));
				GC.KeepAlive(this);
				return vector2d;
				}
		}
        /// <summary>
        /// This property gets direction of the arc.  Returns true if the arc is clockwise.	
        /// </summary>
		public unsafe bool IsClockwise { get {
				bool ret0;
				// The cast to bool on the native result is kept so the type matches the property.
				ret0 = (bool)Interoperability.Module1.so((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return ret0;
				}
		}
		/// <summary>
        /// This property gets arc type. 	
        /// </summary>
        public unsafe ArcType Type { get {
				ArcType enumMappingVariable;
				// An out-of-range native value would still cast without error and give an
				// undefined ArcType.
				enumMappingVariable = (ArcType)Interoperability.Module1.sn((AstGeomEllipArc2d*)m_pNative);
				GC.KeepAlive(this);
				return enumMappingVariable;
				}
		}

		/// <summary>
		/// This property gets and sets the pointer to the native GeEllipArc2d object.
		/// </summary>
		/// <exclude/>
		public unsafe new AstGeomEllipArc2d* Native { get {return (AstGeomEllipArc2d*)m_pNative;}
			// The new modifier hides the base Native property, so code holding a Curve2d reference
			// reaches the base pointer instead.
			set { Interoperability.Module1.sm((AstGeomEllipArc2d*)m_pNative, value ); GC.KeepAlive(this);}}
	}	
}
