/*
 * Owns a heap-allocated copy of a native object id and compares ids by their AsOldId value. Both
 * constructors allocate a block, copy-construct the source id into it, and free the block if
 * construction throws. Dispose(true) destructs and frees that block once. Equality, hashing and
 * the == operator all go through AsOldId, so two wrappers around separate copies of the same id
 * compare equal.
 */
using System;
using Autodesk.AdvanceSteel.CADLink.InteropServices;

namespace Autodesk.AdvanceSteel.CADLink.Database
{
  public partial class ObjectId : IEquatable<ObjectId>, IDisposable
  {
    unsafe private AstDbObjectId* m_pNative;

    private static ObjectId _soidNull;

    unsafe public ObjectId(AstDbObjectId* nativeId)
    {
      AstDbObjectId* pExisting;
      // The size given here must match the size passed to Delete in the catch and in
      // ReleaseNative.
      AstDbObjectId* poidTemp = (AstDbObjectId*)NativeRuntime.New(40uL);

      try
      {
        if (poidTemp != null)
        {
          pExisting = AstDbObjectId.Construct(poidTemp, nativeId);
        }
        else
        {
          // When allocation yields null, the wrapper holds a null pointer instead of failing.
          pExisting = null;
        }
      }
      catch
      {
        NativeRuntime.Delete(poidTemp, 40uL);
        throw;
      }

      m_pNative = pExisting;
      GC.KeepAlive(this);
      return;
    }

    unsafe public ObjectId(ObjectId other)
    {
      AstDbObjectId* pExisting;
      AstDbObjectId* poidTemp = (AstDbObjectId*)NativeRuntime.New(40uL);
      AstDbObjectId* pOtherId;

      try
      {
        if (poidTemp != null)
        {
          // Copies the other wrapper's native id rather than sharing its pointer, so disposing one
          // wrapper leaves the other valid.
          pOtherId = other.m_pNative;
          pExisting = AstDbObjectId.Construct(poidTemp, pOtherId);
        }
        else
        {
          pExisting = null;
        }
      }
      catch
      {
        NativeRuntime.Delete(poidTemp, 40uL);
        throw;
      }

      m_pNative = pExisting;
      GC.KeepAlive(this);
      return;
    }

    unsafe private void ReleaseNative()
    {
      AstDbObjectId* poidTemp;
      AstDbObjectId* pOther = m_pNative;

      if (pOther != null)
      {
        poidTemp = pOther;
        AstDbObjectId.Destruct(poidTemp);
        NativeRuntime.Delete(poidTemp, 40uL);
      }
      // Clearing the pointer makes a second Dispose do nothing.
      m_pNative = null;
      GC.KeepAlive(this);
      return;
    }

    public virtual bool Equals(ObjectId obj)
    {
      IntPtr other;

      if (object.ReferenceEquals(obj, null))
      {
        return(false);
      }

      other = obj.AsOldId();
      return (this.AsOldId() == other);
    }

    public override bool Equals(object obj)
    {
      ObjectId otherId = (ObjectId)obj;

      return(Equals(otherId));
    }

    public override int GetHashCode()
    {
      // Hashes the same value that Equals compares, so equal ids land in the same hash bucket.
      return AsOldId().GetHashCode();
    }

    public static bool operator ==(ObjectId obj1, ObjectId obj2)
    {
      // Two null references, or the same instance on both sides, are equal; a null left side with
      // a non-null right side is not.
      if (object.ReferenceEquals(obj1, obj2))
      {
        return(true);
      }

      if (object.ReferenceEquals(obj1, null))
      {
        return(false);
      }

      // When obj2 is null, Equals returns false.
      return (obj1.Equals(obj2));
    }

    public static bool operator !=(ObjectId obj1, ObjectId obj2)
    {
      return !(obj1 == obj2);
    }

    unsafe public bool IsNull()
    {
      bool bNull = AstDbObjectId.isNull(m_pNative);
      GC.KeepAlive(this);
      return (bNull);
    }

    unsafe public IntPtr AsOldId()
    {
      IntPtr temp;
      temp = (IntPtr)(long)AstDbObjectId.asOldId(m_pNative);
      GC.KeepAlive(this);
      return(temp);
    }

    static public ObjectId kNull { get { return (_soidNull);  } }

    unsafe public AstDbObjectId* Native
    {
      get
      {
        return(m_pNative);
      }

      set
      {
        // Assigns into the existing native id instead of replacing the pointer, so this wrapper
        // keeps ownership of its own block.
        AstDbObjectId.operator_Equal(m_pNative, value);
        GC.KeepAlive(this);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      // Releases the native block only when disposing is true, as it is when called from
      // Dispose().
      if (disposing)
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
