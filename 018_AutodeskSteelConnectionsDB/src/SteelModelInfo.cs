/*
 * Keeps a steel model's data in a building document as string fields of one extensible storage
 * entity on a data storage element. Every read and write goes straight to the document: Get and
 * Set find the storage element, fetch the entity and read or write one field, so the wrapper holds
 * nothing but the document. Binary data travels as base64 text. The caller reads it in two steps:
 * first the size, then a copy into a buffer of at least that size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel model data saved in a building document (in extensible storage of a data storage element, so it is
  /// saved and read with the document): the attached model's id, the model's full data and hash for each flavour,
  /// the change increments stored for the central model and the local increment not yet stored. Buffers are
  /// unmanaged memory that the caller owns (MarshalBufferManager).
  /// </summary>
  internal class SteelModelInfo
  {
    /// <summary>
    /// Identifies both the schema and, through FindStorage, the element that carries the data.
    /// Entity fields are looked up by the names below, so renaming one leaves data stored under the
    /// old name unread.
    /// </summary>
    private static readonly Guid SchemaId = new Guid("8C3C9F0E-5E2B-4F0D-A7B4-2B6C1D9E7F31");
    private const string FieldExtModelId = "ExtModelId";
    private const string FieldData = "ModelData";
    private const string FieldHash = "ModelDataHash";
    private const string FieldIncrements = "ChangesIncrements";
    private const string FieldLocalIncrement = "LocalChangesIncrement";
    private const string FieldLocalIncrementId = "LocalChangesIncrementId";

    private readonly Document _doc;

    private SteelModelInfo(Document doc)
    {
      _doc = doc;
    }

    /// The document's steel model data; null for no document.
    internal static SteelModelInfo Instance(Document doc)
    {
      // A new wrapper per call costs nothing, since all state lives in the document.
      return null == doc ? null : new SteelModelInfo(doc);
    }

    internal string ExtModelId
    {
      get { return Get(FieldExtModelId); }
      // A null id is stored as empty text, so the getter then returns "".
      set { Set(FieldExtModelId, value ?? ""); }
    }

    /// Drops all the steel model data of the document.
    internal void Reset(Document doc)
    {
      // With no storage element there is nothing to drop.
      Element storage = FindStorage(doc);
      if (null != storage)
      {
        storage.DeleteEntity(GetSchema());
      }
    }

    internal int GetExtModelChangesIncrementsCount()
    {
      return Increments().Count;
    }

    internal int GetExtModelChangesIncrementSize(int index)
    {
      var increments = Increments();
      // An index out of range gives 0 rather than an exception.
      return index >= 0 && index < increments.Count ? increments[index].Length : 0;
    }

    internal bool GetExtModelChangesIncrement(int index, IntPtr buffer, int size)
    {
      var increments = Increments();
      // False for an index out of range, a null buffer or a buffer smaller than the increment; the
      // buffer is then left untouched.
      return index >= 0 && index < increments.Count && CopyTo(increments[index], buffer, size);
    }

    internal int GetExtModelLocalChangesIncrementSize()
    {
      // An empty or never-set field decodes to zero bytes, so this is 0 after
      // ResetLocalIncrementalChanges.
      return Bytes(FieldLocalIncrement).Length;
    }

    internal bool GetExtModelLocalChangesIncrement(IntPtr buffer, int size)
    {
      byte[] data = Bytes(FieldLocalIncrement);
      return data.Length > 0 && CopyTo(data, buffer, size);
    }

    internal void SetExtModelLocalChangesIncrement(Guid incrementId, IntPtr buffer, int size)
    {
      // The increment and its id are written by two separate Set calls, each a full
      // read-modify-write of the entity.
      Set(FieldLocalIncrement, Convert.ToBase64String(CopyFrom(buffer, size)));
      Set(FieldLocalIncrementId, incrementId.ToString());
    }

    internal void ResetLocalIncrementalChanges()
    {
      // Empty text makes the local increment read back as zero bytes, so its getter returns false.
      Set(FieldLocalIncrement, "");
      Set(FieldLocalIncrementId, "");
    }

    /// The hash of the stored model data of the flavour; false when none is stored.
    internal bool GetExtModelDataHash(SteelModelFlavour flavour, ref Guid hash)
    {
      Guid stored;
      // True only when data of the flavour is stored and its hash field parses as a Guid;
      // otherwise hash keeps the caller's value.
      if (Bytes(FieldData + flavour).Length > 0 && Guid.TryParse(Get(FieldHash + flavour), out stored))
      {
        hash = stored;
        return true;
      }
      return false;
    }

    internal int GetExtModelDataSize(SteelModelFlavour flavour)
    {
      return Bytes(FieldData + flavour).Length;
    }

    internal bool GetExtModelData(SteelModelFlavour flavour, IntPtr buffer, int size)
    {
      byte[] data = Bytes(FieldData + flavour);
      return data.Length > 0 && CopyTo(data, buffer, size);
    }

    internal void SetExtModelData(SteelModelFlavour flavour, IntPtr buffer, int size, Guid hash)
    {
      // A negative size stores empty data, which the getters then treat as none.
      Set(FieldData + flavour, Convert.ToBase64String(CopyFrom(buffer, size)));
      Set(FieldHash + flavour, hash.ToString());
    }

    private static bool CopyTo(byte[] data, IntPtr buffer, int size)
    {
      // Copies the whole data or nothing: with 10 bytes of data and size 8 this returns false and
      // copies nothing.
      if (IntPtr.Zero == buffer || size < data.Length)
      {
        return false;
      }
      Marshal.Copy(data, 0, buffer, data.Length);
      return true;
    }

    private static byte[] CopyFrom(IntPtr buffer, int size)
    {
      // A negative size gives an empty array; a null buffer with a positive size gives that many
      // zero bytes.
      byte[] data = new byte[Math.Max(0, size)];
      if (IntPtr.Zero != buffer && size > 0)
      {
        Marshal.Copy(buffer, data, 0, size);
      }
      return data;
    }

    private List<byte[]> Increments()
    {
      // The increments share one field as base64 chunks joined by ';', a character base64 never
      // contains. For example "AQI=;AwQF" gives two increments of 2 and 3 bytes, and empty chunks
      // are dropped.
      return Get(FieldIncrements).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Convert.FromBase64String).ToList();
    }

    private byte[] Bytes(string field)
    {
      return Convert.FromBase64String(Get(field));
    }

    private string Get(string field)
    {
      // Without a storage element every field reads as empty text, which decodes to no data.
      Element storage = FindStorage(_doc);
      if (null == storage)
      {
        return "";
      }
      Entity entity = storage.GetEntity(GetSchema());
      return entity.IsValid() ? entity.Get<string>(field) ?? "" : "";
    }

    private void Set(string field, string value)
    {
      Schema schema = GetSchema();
      // The first write to a document creates the storage element; Revit allows this and SetEntity
      // only inside an open transaction.
      Element storage = FindStorage(_doc) ?? DataStorage.Create(_doc);
      Entity entity = storage.GetEntity(schema);
      // Reuses the stored entity so that setting one field keeps the values of the others.
      if (!entity.IsValid())
      {
        entity = new Entity(schema);
      }
      entity.Set(field, value);
      storage.SetEntity(entity);
    }

    private static Element FindStorage(Document doc)
    {
      // The data lives on the first element that has an entity of this schema.
      return new FilteredElementCollector(doc).WherePasses(new ExtensibleStorageFilter(SchemaId)).FirstOrDefault();
    }

    private static Schema GetSchema()
    {
      // The schema is built on first use; after that it is found registered under its Guid.
      Schema schema = Schema.Lookup(SchemaId);
      if (null == schema)
      {
        var builder = new SchemaBuilder(SchemaId);
        builder.SetSchemaName("SteelModelInfo");
        foreach (var field in new[] { FieldExtModelId, FieldIncrements, FieldLocalIncrement, FieldLocalIncrementId })
        {
          builder.AddSimpleField(field, typeof(string));
        }
        // Adds one data field and one hash field per flavour, each named by appending the
        // flavour's enum name to the base name, which is how the flavour methods form the names
        // when they concatenate.
        foreach (SteelModelFlavour flavour in Enum.GetValues(typeof(SteelModelFlavour)))
        {
          builder.AddSimpleField(FieldData + flavour, typeof(string));
          builder.AddSimpleField(FieldHash + flavour, typeof(string));
        }
        schema = builder.Finish();
      }
      return schema;
    }
  }
}
