/*
 * Wraps a native arranger object behind the pointer m_pNative and exposes its settings as managed
 * properties: element count, Wx/Wy, Dx/Dy, Nx/Ny, bounding side, width, length and radius. Every
 * member that calls into ASObjectsAPI.Module1 passes m_pNative to a single native call and then
 * calls GC.KeepAlive(this). Enum values cross the native boundary by numeric cast in both
 * directions. Dispose() runs Dispose(true), and both branches of Dispose(bool) end in
 * releaseUnManagedMembers.
 */
using System;

using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Arrangement
{
    public partial class Arranger : IDisposable
    {
        /// <summary>
        /// The Type getter casts the native integer straight to this enum, so these fixed numbers
        /// carry the meaning. A native value outside 0 to 3 still converts without error and simply
        /// has no name here.
        /// </summary>
        public enum eArrangerType
        {
            kUndefined             = 0, 
            kCircle                = 1,
            kRectangular           = 2,
            kBounded               = 3
        }
    
        /// <summary>
        /// Sent to the native width and length setters by numeric cast, so renumbering a member
        /// changes what the native side receives. For example, SetWidth(w, eFixSide.kRight) sends
        /// 2.
        /// </summary>
        public enum eFixSide
        {
            kLeft                  = 0,
            kMid                   = 1,
            kRight                 = 2
        }
    
        /// <summary>
        /// Crosses the boundary by numeric cast in both directions through BoundedSide, so the
        /// numbers, not the names, must stay stable.
        /// </summary>
        public enum eBoundedSide
        {    
            kUndefinedBounding     = 0,
            kAll                   = 1,
            kLowerLeft             = 2
        }
    
        /// <summary>
        /// Each member reads this field and then hands it to native code. Without the
        /// GC.KeepAlive(this) that follows each call, the wrapper could become unreachable once the
        /// field has been read, while the native call is still running.
        /// </summary>
        unsafe protected ASObjectsAPI.Arranger* m_pNative;
        unsafe protected Arranger(ASObjectsAPI.Arranger* pNative)
        { m_pNative = pNative; }

        /// <summary>
        /// Starts with a null native pointer, so Native returns null until m_pNative is assigned.
        /// </summary>
        protected Arranger()
        { unsafe { m_pNative = (ASObjectsAPI.Arranger*)0; } }

        //this is here to implement the functionality of the
        //destructor, kept for our internal use only
        unsafe private void destroyManagedMembers()
        {
            // Manual disposal ends in the same release step as the collector branch of
            // Dispose(bool), so both routes reach releaseUnManagedMembers.
            releaseUnManagedMembers();
        }

        /// <summary>
        /// Wraps the pointer returned by the native call in a new Arranger, so each call yields a
        /// separate wrapper with its own Dispose.
        /// </summary>
        unsafe public Arranger GetCopy()
        {
            Arranger retValue = new Arranger(ASObjectsAPI.Module1.eib(m_pNative));
            System.GC.KeepAlive(this);
            return retValue;
        }
        unsafe public void SetFrom(Arranger source)
        {
            // This object's pointer goes first and the source's second. A null source throws
            // NullReferenceException when source.m_pNative is read, before the native call.
            ASObjectsAPI.Module1.eia(m_pNative, source.m_pNative);
            System.GC.KeepAlive(this);
        }
        
        unsafe public eArrangerType Type
        {
            
            get
            {
                // The cast does no range check; for example, a native 2 reads as kRectangular.
                var retValue = (eArrangerType)ASObjectsAPI.Module1.ehz(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
        }
        unsafe public bool IsSameWith(Arranger other)
        {
            // Any nonzero native result maps to true. other must not be null, since
            // other.m_pNative is read before the call.
            bool retValue = (ASObjectsAPI.Module1.ehy(m_pNative, other.m_pNative) != 0);
            System.GC.KeepAlive(this);
            return retValue;
        }
        
        unsafe public int NumberOfElements 
        {
            
            get
            {
                int retValue = ASObjectsAPI.Module1.ehu(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.eht(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public double Wx 
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.ehs(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehr(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public double Wy
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.ehq(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehp(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public double Dx
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.eho(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehn(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public double Dy
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.ehm(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehl(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public int Nx
        {
            
            get
            {
                int retValue = ASObjectsAPI.Module1.ehk(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehj(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public int Ny
        {
            
            get
            {
                int retValue = ASObjectsAPI.Module1.ehi(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.ehh(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public eBoundedSide BoundedSide 
        {
            get
            {
                var retValue = (eBoundedSide)ASObjectsAPI.Module1.ehg(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set 
            { 
                // The cast converts by number: kLowerLeft goes out as 2, and the getter turns 2
                // back into kLowerLeft.
                ASObjectsAPI.Module1.ehf(m_pNative, (ASObjectsAPI.Arranger.eBoundedSide)value);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public double Width
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.ehe(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                // The property setter fixes the middle, so Width = 5 does the same as SetWidth(5,
                // eFixSide.kMid). Use SetWidth to hold the left or right side instead.
                ASObjectsAPI.Module1.ehd(m_pNative, value, (ASObjectsAPI.Arranger.eFixSide)eFixSide.kMid);
                System.GC.KeepAlive(this);
            }
        }

        unsafe public void SetWidth(double dWidth, eFixSide fixSide)
        {
            // This is the same native setter as the Width property, but with the fixed side chosen
            // by the caller and cast by number.
            ASObjectsAPI.Module1.ehd(m_pNative, dWidth, (ASObjectsAPI.Arranger.eFixSide)fixSide);
            System.GC.KeepAlive(this);
        }
        
        unsafe public double Length
        {
            
            get
            {
                double retValue = ASObjectsAPI.Module1.ehc(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                // As with Width, the setter fixes kMid, so Length = 8 matches SetLength(8,
                // eFixSide.kMid).
                ASObjectsAPI.Module1.ehb(m_pNative, value, (ASObjectsAPI.Arranger.eFixSide)eFixSide.kMid);
                System.GC.KeepAlive(this);
            }
        }
        
        unsafe public void SetLength(double dLength, eFixSide fixSide)
        {
            ASObjectsAPI.Module1.ehb(m_pNative, dLength, (ASObjectsAPI.Arranger.eFixSide)fixSide);
            System.GC.KeepAlive(this);
        }
        
        unsafe public double Radius 
        {
            get
            {
                double retValue = ASObjectsAPI.Module1.eha(m_pNative);
                System.GC.KeepAlive(this);
                return retValue;
            }
    set
            {
                ASObjectsAPI.Module1.egz(m_pNative, value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// iElement is passed through unchecked; managed code does no range check against
        /// NumberOfElements.
        /// </summary>
        unsafe public double GetAngleTo(int iElement)
        {
            double retValue = ASObjectsAPI.Module1.egy(m_pNative, iElement);
            System.GC.KeepAlive(this);
            return retValue;
        }
    
        /// <summary>
        /// Write-only: the property hands the matrix's native pointer to the arranger and offers no
        /// getter to read it back.
        /// </summary>
        unsafe public Matrix2d MatLocal2ObjectCS 
        {
            set 
            {
                ASObjectsAPI.Module1.egv(m_pNative, (AstGeomMatrix2d*)value.Native);
                System.GC.KeepAlive(this);
            }
        }
    
        /// <summary>
        /// Returns the raw pointer without GC.KeepAlive. A caller using it must keep this Arranger
        /// reachable and undisposed for as long as the pointer is in use.
        /// </summary>
        unsafe public ASObjectsAPI.Arranger* Native
        {
            get { return m_pNative; }
        }

        ///Dispose support
        [HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool isManual)
        {
            // Both branches end in releaseUnManagedMembers: the manual branch through
            // destroyManagedMembers, the other directly.
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory

                destroyManagedMembers();
            }
            else
            {
                ///Called from GC. Can't reclaim the managed memory, since it might be already
                /// Reclaimed. Only dispose internally manager resources

                releaseUnManagedMembers();
            }
        }

        ///Called explicitly. Must be called for st static method Dll unload
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object after manual disposal, so the
            // collector branch of Dispose(bool) does not also run.
            GC.SuppressFinalize(this);
        }
    
    }
}
