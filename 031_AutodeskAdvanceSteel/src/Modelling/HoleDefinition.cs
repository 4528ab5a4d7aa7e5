using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Contours;

namespace Autodesk.AdvanceSteel.Modelling
{
  public unsafe partial class HoleDefinition : IDisposable
  {
    /// <summary>
    /// A reference to a native HoleDefinition object.
    /// </summary>
    private ASObjectsAPI.HoleDefinition* m_pNative = null;
    
    /// <summary>
    /// Wraps the pointer as given; this wrapper takes it over and frees it through FreeNative on
    /// dispose, so the same pointer must not be wrapped twice.
    /// </summary>
    internal HoleDefinition(ASObjectsAPI.HoleDefinition* holeDef)
    {
      m_pNative = holeDef;
    }

    private void Destroy()
    {
      FreeNative();
    }

    // Public Properties (common)

    /// <summary>
    /// Returns type of hole
    /// </summary>
    public Hole.eHoleType HoleType
    {
      // With no native object the getter falls back to the raw value 1 cast to the enum, not to a
      // value read from the engine.
      get
      {
        int result = 1;
        if (m_pNative != null)
        {
          // The engine's object type enum is cast through int into Hole.eHoleType, so both enums
          // must keep matching numeric values.
          result = (int)ModellingMarshal.GetHoleDefinitionHoleType(m_pNative);
        }
        // Keeps this wrapper reachable until the native call returns, so a finalizer cannot free
        // m_pNative while the engine still reads it.
        GC.KeepAlive(this);
        return (Hole.eHoleType)result;
      }
      set
      {
        if (m_pNative != null)
        {
          // Casts straight to the engine enum with no range check; an out-of-range value is passed
          // through unchanged.
          ModellingMarshal.SetHoleDefinitionHoleType(m_pNative, (AstCommonEnums.eObjType)value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Get index of element where is hole located.
    /// </summary>
    public int ConnElemIndex
    {
      // Returns 0 when no native object is attached, which cannot be told apart from a real index
      // 0.
      get
      {
        int result = 0;
        if (m_pNative != null)
        {
          result = ModellingMarshal.GetHoleDefinitionConnElemIndex(m_pNative);
        }
        GC.KeepAlive(this);
        return result;
      }
      set
      {
        // Setters on a wrapper with no native object do nothing and report nothing.
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionConnElemIndex(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the hole tolerance
    /// </summary>
    public double HoleTolerance
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionHoleTolerance(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionHoleTolerance(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the direction of slotted hole
    /// </summary>
    public Hole.eSlottedHoleOrientation Direction
    {
      // The fallback of 1 is a raw value cast to the orientation enum, used only when no native
      // object exists.
      get
      {
        int result = 1;
        if (m_pNative != null)
        {
          result = (int)ModellingMarshal.GetHoleDefinitionDirection(m_pNative);
        }
        GC.KeepAlive(this);
        return (Hole.eSlottedHoleOrientation)result;
      }
      set
      {
        if (m_pNative != null)
        {
          // Relies on Hole.eSlottedHoleOrientation and the engine's eSlottedHoleOrientation
          // sharing numeric values.
          ModellingMarshal.SetHoleDefinitionDirection(m_pNative, (AstCommonHoleStruct.eSlottedHoleOrientation)value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the length of slotted hole
    /// </summary>
    public double SlotLength
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionSlotLength(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionSlotLength(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Offset from workpoint
    /// </summary>
    public double Offset
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionOffset(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionOffset(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the sunk depth
    /// </summary>
    public double SunkDepth
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {

          retVal = ModellingMarshal.GetHoleDefinitionSunkDepth(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionSunkDepth(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the diameter of bolt's head
    /// </summary>
    public double HeadDiameter
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionHeadDiameter(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionHeadDiameter(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// Gets / Sets the angle between normal direction and direction of bolt.
    /// </summary>
    public double Alpha_e
    {
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionAlpha_e(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionAlpha_e(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Variable Number (Standard ASTERISK).
    /// </summary>
    public int Tapping
    {
      get
      {
        int retVal = 0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionTapping(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionTapping(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Size of hole (diameter of circle).
    /// This value can be changed or created by using StandardHole if this had Tapping already defined
    /// and i is greater than zero
    /// </summary>
    public double HoleDiameter
    {
      // Returns 0.0 without a native object, so callers cannot tell a missing object from a zero
      // diameter.
      get
      {
        double retVal = 0.0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionHoleDiameter(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionHoleDiameter(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// This V3 property was changed in V4 to NO_USE property for backward comp.
    /// </summary>
    public int ChangedByUser
    {
      get
      {
        int retVal = 0;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionChangedByUser(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionChangedByUser(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Gets / Sets the value HoleUsedForNumbering.
    /// </summary>
    public bool HoleUsedForNumbering
    {
      get
      {
        bool retVal = false;
        if (m_pNative != null)
        {
          retVal = ModellingMarshal.GetHoleDefinitionHoleUsedForNumbering(m_pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        if (m_pNative != null)
        {
          ModellingMarshal.SetHoleDefinitionHoleUsedForNumbering(m_pNative, value);
        }
        GC.KeepAlive(this);
      }
    }


    /// <summary>
    /// Native ASObjectsAPI object reference
    /// </summary>
    public ASObjectsAPI.HoleDefinition* Native { get { return m_pNative; } }

    /// <summary>
    /// Free object
    /// </summary>
    /// <param name="bDisposing">True if delete is directly called by user, false if delete is called by GC</param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool bDisposing)
    {
      // Free unmanaged objects
      FreeNative();
    }

    /// <summary>
    /// SuppressFinalize follows the free so the finalizer does not release the same native object a
    /// second time.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
