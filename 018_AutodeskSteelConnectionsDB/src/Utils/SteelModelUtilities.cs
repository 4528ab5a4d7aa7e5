/*
 * Converts steel-model and Revit values to and from a flat byte layout, and provides lookup
 * helpers that link Advance Steel objects to Revit elements, views, transactions and connection
 * types. Each SaveTo extension appends fixed-size fields to a MemoryStream in the machine's byte
 * order, and writes a 32-bit byte count ahead of each string and nested blob. Each Deserialize
 * method reads that same layout from a byte array and advances a shared ref cursor. Every reader
 * moves the same cursor, so values must be read back in exactly the order and with exactly the
 * types they were written, or every later field is misread. The remaining helpers walk driver and
 * owner chains between Advance Steel objects, map handles and unique ids through the attachment
 * from SteelModelManager.Instance, and wrap Revit work in transactions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.AdvanceSteel.Runtime;

namespace Autodesk.SteelConnectionsDB.Utils
{
   internal static class SteelModelUtilities
   {
      /// <summary>
      /// Static flag shared by every caller in the process; nothing in this class reads or sets it,
      /// and it starts false.
      /// </summary>
      internal static bool IsAsyncChangesPropagationEnabled;

      /// <summary>
      /// Compares hash values for structure / connection vertices in case
      /// of modification we can understand state of the item
      /// </summary>
      static internal bool AreHashesIdentical(IList<Int32> hash1, IList<Int32> hash2)
      {
         bool bIdentical = false;

         // The result stays false unless both lists are non-null, have equal counts and match
         // element by element, so a null on either side counts as different, while two empty lists
         // compare identical. Example: [1,2,3] against [1,2,4] passes the count check, then turns
         // false at index 2 and the loop stops.
         if (hash1 != null && hash2 != null)
         {
            int nSize = hash1.Count;
            if (nSize == hash2.Count)
            {
               bIdentical = true;
               for (int i = 0; i < nSize; i++)
               {
                  if (hash1[i] != hash2[i])
                  {
                     bIdentical = false;
                     break;
                  }
               }
            }
         }

         return bIdentical;
      }

      internal static void SaveTo(this Transform transform, System.IO.MemoryStream ms)
      {
         // Writes the three basis vectors and then the origin, 24 bytes each, for 96 bytes in
         // total; DeserializeTrf reads them back in this same X, Y, Z, origin order.
         XYZ basisX = transform.BasisX;
         XYZ basisY = transform.BasisY;
         XYZ basisZ = transform.BasisZ;
         XYZ origin = transform.Origin;
         SaveTo(basisX, ms);
         SaveTo(basisY, ms);
         SaveTo(basisZ, ms);
         SaveTo(origin, ms);
      }

      internal static void SaveTo(this XYZ pnt, System.IO.MemoryStream ms)
      {
         // Each coordinate is an 8-byte double, so a point always takes 24 bytes with no length
         // prefix or type tag.
         ms.Write(BitConverter.GetBytes(pnt.X), 0, 8); //double
         ms.Write(BitConverter.GetBytes(pnt.Y), 0, 8); //double
         ms.Write(BitConverter.GetBytes(pnt.Z), 0, 8); //double
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.Geometry.Point3d pnt, System.IO.MemoryStream ms)
      {
         // Same 24-byte x, y, z layout as the XYZ overload, read back by DeserializePoint3d.
         ms.Write(BitConverter.GetBytes(pnt.x), 0, 8); //double
         ms.Write(BitConverter.GetBytes(pnt.y), 0, 8); //double
         ms.Write(BitConverter.GetBytes(pnt.z), 0, 8); //double
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.Geometry.Vector3d vec, System.IO.MemoryStream ms)
      {
         // Same 24-byte x, y, z layout, read back by DeserializeVector3d.
         ms.Write(BitConverter.GetBytes(vec.x), 0, 8); //double
         ms.Write(BitConverter.GetBytes(vec.y), 0, 8); //double
         ms.Write(BitConverter.GetBytes(vec.z), 0, 8); //double
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.Geometry.Polyline3d poly, System.IO.MemoryStream ms)
      {
         // Layout is a 32-bit vertex count, then per vertex 24 bytes of point and a 32-bit
         // VertexInfoType, followed by radius, center and normal only for arc vertices. Example: a
         // line vertex takes 28 bytes and an arc vertex 28 + 56 = 84, so a two-vertex polyline
         // with one arc is 4 + 28 + 84 = 116 bytes.
         int nCount = poly.VertexCount;
         ms.Write(BitConverter.GetBytes(nCount), 0, 4); //int
         for (int i = 0; i < nCount; ++i)
         {
            Autodesk.AdvanceSteel.Geometry.Point3d pnt = null;
            poly.GetVertexAt(i, out pnt);

            Autodesk.AdvanceSteel.Geometry.VertexInfo vInfo = null;
            poly.GetVertexInfoAt(i, out vInfo);

            // A vertex whose info can't be fetched is written with the kInvalid tag, so no arc
            // data follows it.
            Autodesk.AdvanceSteel.Geometry.VertexInfo.VertexInfoType eType = Autodesk.AdvanceSteel.Geometry.VertexInfo.VertexInfoType.kInvalid;
            if (vInfo != null)
               eType = vInfo.Type;

            if (pnt != null)
            {
               pnt.SaveTo(ms);
               ms.Write(BitConverter.GetBytes((Int32) eType), 0, 4);

               // vInfo is non-null here because eType can only be kArc when it was read from
               // vInfo.
               if (eType == Autodesk.AdvanceSteel.Geometry.VertexInfo.VertexInfoType.kArc)
                  vInfo.SaveTo(ms);
            }
         }
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.Geometry.VertexInfo vInfo, System.IO.MemoryStream ms)
      {
         // Writes an 8-byte radius, then the 24-byte center and the 24-byte normal, 56 bytes in
         // all; DeserializeVertexInfo reads them in the same order.
         ms.Write(BitConverter.GetBytes(vInfo.Radius), 0, 8); //double
         vInfo.Center.SaveTo(ms);
         vInfo.Normal.SaveTo(ms);
      }

      internal static void SaveTo(this Autodesk.Revit.DB.ParameterValue value, System.IO.MemoryStream ms)
      {
         // Each supported value is written as a 32-bit eDataType tag followed by its payload,
         // which DeserializeParamValue switches on. Integers and element ids take 4 bytes, doubles
         // 8, and strings a byte count plus UTF-16 text.
         if (value is IntegerParameterValue)
         {
            var intValue = value as IntegerParameterValue;
            ms.Write(BitConverter.GetBytes((Int32)eDataType.kInteger), 0, 4); //int
            ms.Write(BitConverter.GetBytes(intValue.Value), 0, 4); //int
         }
         else if (value is DoubleParameterValue)
         {
            var dbl = value as DoubleParameterValue;
            ms.Write(BitConverter.GetBytes((Int32)eDataType.kDouble), 0, 4); //int
            ms.Write(BitConverter.GetBytes(dbl.Value), 0, 8); //double
         }
         else if (value is ElementIdParameterValue)
         {
            var elId = value as ElementIdParameterValue;
            ms.Write(BitConverter.GetBytes((Int32)eDataType.kElementId), 0, 4); //int
            // Only the 32-bit IntegerValue of the element id is stored, so the read side rebuilds
            // it with the ElementId(int) constructor.
            ms.Write(BitConverter.GetBytes(elId.Value.IntegerValue), 0, 4); //int
         }
         else if (value is StringParameterValue)
         {
            var str = value as StringParameterValue;
            ms.Write(BitConverter.GetBytes((Int32)eDataType.kString), 0, 4); //int
            // Encoding.Unicode is UTF-16 little-endian, so the count is in bytes, not characters:
            // "ab" gives 4 bytes, making the whole value 4 + 4 + 4 = 12 bytes.
            byte[] str_bytes = System.Text.Encoding.Unicode.GetBytes(str.Value);
            Int32 nCount = str_bytes.Count();
            ms.Write(BitConverter.GetBytes(nCount), 0, 4); //int
            ms.Write(str_bytes, 0, nCount); //string
         }
         else
         {
            // Other ParameterValue subclasses write nothing to the stream.
            SCAssert.Assert(false, "SaveTo paramValue: Unexpected param value");
         }
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.StructuralAnalysis.Effort effort, System.IO.MemoryStream ms)
      {
         // Layout is a byte-counted UTF-16 load case name, the force vector F and moment vector M
         // at 24 bytes each, then the six component doubles Fx to Mz; DeserializeEffort mirrors
         // this. Example: the name "LC1" is 6 bytes, so one effort takes 4 + 6 + 48 + 48 = 106
         // bytes.
         var strLoadCaseName = effort.LoadCaseName;
         byte[] lc_bytes = System.Text.Encoding.Unicode.GetBytes(strLoadCaseName);
         Int32 nCount = lc_bytes.Count();
         ms.Write(BitConverter.GetBytes(nCount), 0, 4); //int
         ms.Write(lc_bytes, 0, nCount); //string

         effort.F.SaveTo(ms);
         effort.M.SaveTo(ms);

         ms.Write(BitConverter.GetBytes(effort.Fx), 0, 8); //double
         ms.Write(BitConverter.GetBytes(effort.Fy), 0, 8); //double
         ms.Write(BitConverter.GetBytes(effort.Fz), 0, 8); //double
         ms.Write(BitConverter.GetBytes(effort.Mx), 0, 8); //double
         ms.Write(BitConverter.GetBytes(effort.My), 0, 8); //double
         ms.Write(BitConverter.GetBytes(effort.Mz), 0, 8); //double
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.StructuralAnalysis.Effort[] efforts, System.IO.MemoryStream ms)
      {
         // The 32-bit array length comes first so DeserializeEfforts can size its array before
         // reading the entries.
         ms.Write(BitConverter.GetBytes(efforts.Length), 0, 4); //int
         for (int i = 0; i < efforts.Length; i++)
         {
            efforts[i].SaveTo(ms);
         }
      }

      internal static void SaveTo(this Autodesk.AdvanceSteel.ConstructionTypes.IFiler filer, System.IO.MemoryStream ms)
      {
         // Starts with the filer's 32-bit version and item count, which DeserializeFiler restores
         // before reading the items; a null dictionary is written as zero items.
         Int32 nVersion = filer.ReadVersion();
         ms.Write(BitConverter.GetBytes(nVersion), 0, 4); //int

         Int32 nCountItems = 0;
         var dictionary = filer.GetItems();
         if (dictionary != null)
         {
            nCountItems = dictionary.Count;
         }
         ms.Write(BitConverter.GetBytes(nCountItems), 0, 4); //int
         if (nCountItems > 0)
         {
            foreach (var value in dictionary)
            {
               // Each item is written as a byte-counted UTF-16 key, a 32-bit eDataType tag and the
               // value. Only Int32, double and string values get a tag and value, matching the
               // three cases DeserializeFiler handles.
               byte[] dictKey = System.Text.Encoding.Unicode.GetBytes(value.Key);
               Int32 nCount = dictKey.Count();
               ms.Write(BitConverter.GetBytes(nCount), 0, 4); //int
               ms.Write(dictKey, 0, nCount); //string

               // The exact runtime type is compared, so boxed values of other numeric types such
               // as long or float match none of the branches.
               Type type = value.Value.GetType();
               if (type == typeof(System.Int32))
               {
                  ms.Write(BitConverter.GetBytes((Int32)eDataType.kInteger), 0, 4); //int
                  ms.Write(BitConverter.GetBytes((Int32)value.Value), 0, 4); //int
               }
               else if (type == typeof(double))
               {
                  ms.Write(BitConverter.GetBytes((Int32)eDataType.kDouble), 0, 4); //int
                  ms.Write(BitConverter.GetBytes((double)value.Value), 0, 8); //double
               }
               else if (type == typeof(System.String))
               {
                  ms.Write(BitConverter.GetBytes((Int32)eDataType.kString), 0, 4); //int
                  byte[] dictValue = System.Text.Encoding.Unicode.GetBytes((string)value.Value);
                  nCount = dictValue.Count();
                  ms.Write(BitConverter.GetBytes(nCount), 0, 4); //int
                  ms.Write(dictValue, 0, nCount); //string
               }
            }
         }
      }

      /// <summary>
      /// Type tags written as 32-bit ints ahead of filer item and parameter values. The numbers are
      /// part of the stored layout, so changing or reordering them would make earlier buffers read
      /// back as the wrong type.
      /// </summary>
      internal enum eDataType
      {
         kInteger = 0,
         kDouble = 1,
         kString = 2,
         kElementId = 3
      }

      static internal Autodesk.AdvanceSteel.ConstructionTypes.IFiler DeserializeFiler(byte[] buff, ref int nIdx)
      {
         // Rebuilds a Filer from the layout written by the IFiler SaveTo overload, starting at
         // nIdx and leaving nIdx just past the last item consumed. Items are stored back with
         // WriteItem under their original keys.
         var filer = new Autodesk.AdvanceSteel.ConstructionTypes.Filer();

         Int32 nVersion = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         filer.WriteVersion(nVersion);

         Int32 nCountItems = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         for (Int32 i = 0; i < nCountItems; ++i)
         {
            Int32 nStringLenght = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
            // The key length is a byte count, so nIdx advances by bytes, which for UTF-16 text is
            // twice the character count.
            string strDictKey = System.Text.Encoding.Unicode.GetString(buff, nIdx, nStringLenght); nIdx += nStringLenght;

            eDataType eType = (eDataType)BitConverter.ToInt32(buff, nIdx); nIdx += 4;
            // Only the integer, double and string tags have a case; the IFiler SaveTo overload
            // never writes kElementId.
            switch (eType)
            {
               case eDataType.kInteger:
                  {
                     Int32 value = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
                     filer.WriteItem(value, strDictKey);
                  }
                  break;
               case eDataType.kDouble:
                  {
                     double value = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
                     filer.WriteItem(value, strDictKey);
                  }
                  break;
               case eDataType.kString:
                  {
                     nStringLenght = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
                     string strValue = System.Text.Encoding.Unicode.GetString(buff, nIdx, nStringLenght); nIdx += nStringLenght;
                     filer.WriteItem(strValue, strDictKey);
                  }
                  break;
            }

         }

         return filer;
      }

      static internal Autodesk.AdvanceSteel.StructuralAnalysis.Effort[] DeserializeEfforts(byte[] buff, ref int nIdx)
      {
         // Reads the 32-bit count written by the Effort[] SaveTo overload, then that many efforts
         // in sequence; a count of zero yields an empty array.
         Int32 nCount = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         Autodesk.AdvanceSteel.StructuralAnalysis.Effort[] arrEfforts = new Autodesk.AdvanceSteel.StructuralAnalysis.Effort[nCount];
         for (int i = 0; i < nCount; ++i)
         {
            arrEfforts[i] = DeserializeEffort(buff, ref nIdx);
         }

         return arrEfforts;
      }

      static internal Autodesk.AdvanceSteel.StructuralAnalysis.Effort DeserializeEffort(byte[] buff, ref int nIdx)
      {
         var effort = new Autodesk.AdvanceSteel.StructuralAnalysis.Effort();

         // Fields are read in the exact order the Effort SaveTo overload writes them; reordering
         // either side would shift every later field.
         Int32 nCount = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         effort.LoadCaseName = System.Text.Encoding.Unicode.GetString(buff, nIdx, nCount); nIdx += nCount;
         effort.F = DeserializeVector3d(buff, ref nIdx);
         effort.M = DeserializeVector3d(buff, ref nIdx);
         effort.Fx = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         effort.Fy = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         effort.Fz = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         effort.Mx = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         effort.My = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         effort.Mz = BitConverter.ToDouble(buff, nIdx); nIdx += 8;

         return effort;
      }



      static internal Autodesk.Revit.DB.ParameterValue DeserializeParamValue(byte[] buff, ref int nIdx)
      {
         // Reads the tag, then the payload for that tag, using the same widths as the
         // ParameterValue SaveTo overload. The new object is filled through To<T>, which returns
         // the same instance just created. An unknown tag returns null and consumes only the
         // 4-byte tag.
         Autodesk.Revit.DB.ParameterValue paramValue = null;
         eDataType eType = (eDataType)BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         switch (eType)
         {
            case eDataType.kInteger:
               paramValue = new Autodesk.Revit.DB.IntegerParameterValue();
               paramValue.To<Autodesk.Revit.DB.IntegerParameterValue>().Value = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
               break;
            case eDataType.kDouble:
               paramValue = new Autodesk.Revit.DB.DoubleParameterValue();
               paramValue.To<Autodesk.Revit.DB.DoubleParameterValue>().Value = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
               break;
            case eDataType.kElementId:
               paramValue = new Autodesk.Revit.DB.ElementIdParameterValue();
               paramValue.To<Autodesk.Revit.DB.ElementIdParameterValue>().Value = new ElementId(BitConverter.ToInt32(buff, nIdx)); nIdx += 4;
               break;
            case eDataType.kString:
               paramValue = new Autodesk.Revit.DB.StringParameterValue();
               Int32 nStringLenght = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
               paramValue.To<Autodesk.Revit.DB.StringParameterValue>().Value = System.Text.Encoding.Unicode.GetString(buff, nIdx, nStringLenght); nIdx += nStringLenght;
               break;
         }

         return paramValue;
      }


      static internal Autodesk.Revit.DB.XYZ DeserializeXYZ(byte[] buff, ref int nIdx)
      {
         // Reads three doubles as x, y and z, advancing nIdx by 24 bytes.
         Autodesk.Revit.DB.XYZ xyz = new Autodesk.Revit.DB.XYZ();
         double x = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double y = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double z = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         xyz = new Autodesk.Revit.DB.XYZ(x, y, z);
         return xyz;
      }

      static internal Autodesk.AdvanceSteel.Geometry.Point3d DeserializePoint3d(byte[] buff, ref int nIdx)
      {
         // Mirrors the Point3d SaveTo overload: 24 bytes, x then y then z.
         double x = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double y = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double z = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         var pnt = new Autodesk.AdvanceSteel.Geometry.Point3d(x, y, z);
         return pnt;
      }

      static internal Autodesk.AdvanceSteel.Geometry.Vector3d DeserializeVector3d(byte[] buff, ref int nIdx)
      {
         // Mirrors the Vector3d SaveTo overload: 24 bytes, x then y then z.
         double x = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double y = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         double z = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         var vec = new Autodesk.AdvanceSteel.Geometry.Vector3d(x, y, z);
         return vec;
      }

      static internal Autodesk.AdvanceSteel.Geometry.Polyline3d DeserializePolyline3d(byte[] buff, ref int nIdx)
      {
         // Vertices are appended one at a time. Non-arc vertices get VertexInfo.kNone, and only a
         // kArc tag pulls in the 56 extra bytes of radius, center and normal. Reinitialize runs
         // once, after all vertices are appended, not once per vertex.
         var poly = new Autodesk.AdvanceSteel.Geometry.Polyline3d();
         int nCount = BitConverter.ToInt32(buff, nIdx); nIdx += 4;
         for (int i = 0; i < nCount; ++i)
         {
            var pnt = DeserializePoint3d(buff, ref nIdx);
            var eType = (Autodesk.AdvanceSteel.Geometry.VertexInfo.VertexInfoType)BitConverter.ToInt32(buff, nIdx); nIdx += 4;
            Autodesk.AdvanceSteel.Geometry.VertexInfo vInfo = Autodesk.AdvanceSteel.Geometry.VertexInfo.kNone;
            if (eType == Autodesk.AdvanceSteel.Geometry.VertexInfo.VertexInfoType.kArc)
               vInfo = DeserializeVertexInfo(buff, ref nIdx);
            poly.Append(pnt, vInfo, false);
         }
         poly.Reinitialize();
         return poly;
      }

      static internal Autodesk.AdvanceSteel.Geometry.VertexInfo DeserializeVertexInfo(byte[] buff, ref int nIdx)
      {
         // Mirrors the VertexInfo SaveTo overload: radius, then center point, then normal vector,
         // 56 bytes in total.
         double dRadius = BitConverter.ToDouble(buff, nIdx); nIdx += 8;
         var pnt = DeserializePoint3d(buff, ref nIdx);
         var vec = DeserializeVector3d(buff, ref nIdx);
         var vInfo = new Autodesk.AdvanceSteel.Geometry.VertexInfo(dRadius, pnt, vec);
         return vInfo;
      }

      static internal Autodesk.Revit.DB.Transform DeserializeTrf(byte[] buff, ref int nIdx)
      {
         // Assigns the basis vectors and origin in the same order the Transform SaveTo overload
         // wrote them, consuming 96 bytes.
         Autodesk.Revit.DB.Transform trf = new Autodesk.Revit.DB.Transform();
         trf.BasisX = DeserializeXYZ(buff, ref nIdx);
         trf.BasisY = DeserializeXYZ(buff, ref nIdx);
         trf.BasisZ = DeserializeXYZ(buff, ref nIdx);
         trf.Origin = DeserializeXYZ(buff, ref nIdx);
         return trf;
      }

      internal static void SaveTo(this Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection ss, System.IO.MemoryStream ms)
      {
         // The section is first serialized with BinaryFormatter into its own stream, so its byte
         // length is known and can be written as a 32-bit prefix ahead of the payload.
         System.IO.MemoryStream msSS = new System.IO.MemoryStream();
         System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
         formatter.Serialize(msSS, ss);
         int nSize = (int)msSS.Length;

         ms.Write(BitConverter.GetBytes(nSize), 0, 4); //int
         // GetBuffer returns the stream's whole internal array, which can be longer than the data,
         // so only nSize bytes are copied out.
         ms.Write(msSS.GetBuffer(), 0, nSize); //serialized section

      }

      static internal Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection DeserializeStructuralSection(byte[] buff, ref int nIdx)
      {
         // Copies exactly the nSize payload bytes into a fresh stream and rewinds it before
         // deserializing. nIdx is moved past the payload here, because the formatter only ever
         // sees the copy.
         int nSize = BitConverter.ToInt32(buff, nIdx); nIdx += 4;

         System.IO.MemoryStream msSS = new System.IO.MemoryStream();
         msSS.Write(buff, nIdx, nSize);
         msSS.Seek(0, System.IO.SeekOrigin.Begin);
         nIdx += nSize;
         System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
         // The binder limits which types the formatter may create for this payload.
         formatter.Binder = new StructuralSectionBinder();
         Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection ss = (Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection)formatter.Deserialize(msSS);
         return ss;
      }

      /// <summary>
      /// Resolves each type name the formatter meets and throws SerializationException for anything
      /// IsAllowed refuses, which aborts DeserializeStructuralSection.
      /// </summary>
      private sealed class StructuralSectionBinder : System.Runtime.Serialization.SerializationBinder
      {
         public override Type BindToType(string assemblyName, string typeName)
         {
            // Type.GetType with throwOnError false returns null for unknown names, which then ends
            // in the same exception as a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null && IsAllowed(type))
               return type;
            throw new System.Runtime.Serialization.SerializationException("Unexpected type in structural section data: " + typeName);
         }

         private static bool IsAllowed(Type type)
         {
            // Arrays are judged by their innermost element type, so int[][] is checked as int.
            while (type.IsArray)
               type = type.GetElementType();
            // Allowed are types from the assembly that defines StructuralSection, primitives,
            // enums and string.
            return type.Assembly == typeof(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection).Assembly
               || type.IsPrimitive || type.IsEnum || type == typeof(string);
         }
      }

      internal static T To<T>(this object o) where T : class
      {
         // Returns null both for a null input and for an object of another type, instead of
         // throwing the way a cast would.
         if (o == null || !(o is T))
         {
            return default(T);
         }
         return o as T;
      }

      internal static IList<T> GetAttributeOf<T>(this System.Reflection.MethodInfo info)
        where T : System.Attribute
      {
         // Only attributes declared directly on the method are returned, not inherited ones; a
         // null method yields an empty list.
         if (info == null)
         {
            return new List<T>();
         }
         List<T> list = new List<T>();
         object[] array = info.GetCustomAttributes(typeof(T), inherit: false);
         object[] array2 = array;
         foreach (object o in array2)
         {
            T val = o.To<T>();
            if (val != null)
            {
               list.Add(val);
            }
         }

         return list;
      }

      static internal bool RestoreModelFromData(byte[] buff, Guid arrModelDataHash, string strFullPath)
      {
         // Writes buff to strFullPath, replacing any existing file because FileMode.Create
         // truncates it. Returns true only when all bytes were written and the file closed without
         // an exception. A null buffer returns false without touching the file.
         bool bSuccess = false;

         if (buff != null)
         {
            try
            {
               var file = new System.IO.FileStream(strFullPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
               var memWriter = new System.IO.BinaryWriter(file);
               file.Write(buff, 0, buff.Length);
               file.Flush();
               file.Close();
               memWriter.Close();
               bSuccess = true;
            }
            catch (Exception exc)
            {
               bSuccess = false;
               SCAssert.Assert(false, "Failed to restore attachment", exc);
            }
         }
         else
         {
            SCAssert.Assert(false, "Failed to restore attachment");
         }

         return bSuccess;
      }

      static internal bool GetModelDataFromFile(string strFullFilePath, out byte[] buff, out Guid dataHash)
      {
         // On any failure dataHash stays Guid.Empty and false is returned. On success the whole
         // file is read into buff and its MD5 digest becomes a Guid, so files with identical
         // content always produce the same dataHash.
         bool bSuccess = false;
         buff = null;
         dataHash = System.Guid.Empty;

         if (!string.IsNullOrWhiteSpace(strFullFilePath))
         {
            try
            {
               var file = new System.IO.FileStream(strFullFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
               var memReader = new System.IO.BinaryReader(file);
               long fileSize = (new System.IO.FileInfo(strFullFilePath)).Length;
               buff = memReader.ReadBytes((int)fileSize);
               file.Close();
               memReader.Close();
               if (buff != null)
               {
                  byte[] hash = null;
                  using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                  {
                     hash = md5.ComputeHash(buff);
                     bSuccess = true;
                  }

                  SCAssert.Assert(hash.Length == 16, "Bad assumption about hash");
                  // An MD5 digest is always 16 bytes, exactly the size the Guid(byte[])
                  // constructor requires.
                  dataHash = new System.Guid(hash);
               }
            }
            catch (Exception exc)
            {
               SCAssert.Assert(false, "Failed to read binary data from the file", exc);
            }
         }

         return bSuccess;
      }

      static internal Guid GetLocalFileHash(string strFileFullPath)
      {
         // Hashes the file as a stream without loading it into memory. For the same content it
         // gives the same Guid as GetModelDataFromFile, since both turn the MD5 digest into a
         // Guid. Exceptions from opening or reading the file are not caught here and reach the
         // caller.
         Guid guidHash = System.Guid.Empty;
         using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
         {
            using (var stream = System.IO.File.OpenRead(strFileFullPath))
            {
               var hash = md5.ComputeHash(stream);
               SCAssert.Assert(hash.Length == 16, "Bad assumption about hash");

               if (hash != null)
               {
                  guidHash = new Guid(hash);
               }
            }
         }

         return guidHash;
      }

      static internal Autodesk.AdvanceSteel.CADAccess.FilerObject GetIndependentDriver(Autodesk.AdvanceSteel.CADAccess.FilerObject fo)
      {
         // Climbs the chain of driving objects and returns the topmost one, or null when fo has no
         // driver. A feature follows its driving passive construction object: for a connection
         // construction object it moves on to the connection's first means element, and for an
         // auto construction object to that object itself. Any other construction element follows
         // its driving passive construction object when it has one. Each step recurses, and the
         // current candidate is kept whenever the recursion finds nothing further up.
         Autodesk.AdvanceSteel.CADAccess.FilerObject foDriver = null;
         if (fo != null)
         {
            var feature = fo as Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject;
            if (feature != null)
            {
               var pco = feature.DrivingPassiveConstructionObject;
               var cco = pco as Autodesk.AdvanceSteel.ConstructionTypes.ConnectionConstructionObject;
               if (cco != null)
               {
                  Autodesk.AdvanceSteel.Connection.Connection connection = cco.GetConnection();
                  if (connection != null)
                  {
                     // Only the means at index 0 is followed.
                     Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement means = connection.getMeans(0);
                     if (means != null)
                     {
                        foDriver = GetIndependentDriver(means);
                        if (null == foDriver)
                           foDriver = means;
                     }
                  }
               }
               else if (pco is Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject)
               {
                  foDriver = GetIndependentDriver(pco);
                  if (null == foDriver)
                     foDriver = pco;
               }
            }
            else
            {
               var ce = fo as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement;
               if (ce != null && ce.HasDrivingPassiveConstructionObject)
               {
                  var pco = ce.DrivingPassiveConstructionObject;
                  if (pco != null)
                  {
                     foDriver = GetIndependentDriver(pco);
                     if (null == foDriver)
                        foDriver = pco;
                  }
               }
            }
         }

         return foDriver;
      }

      static internal void GetSubelementOwner(Autodesk.AdvanceSteel.CADAccess.FilerObject fo, ref Autodesk.AdvanceSteel.CADAccess.FilerObject foOwner)
      {
         // Sets foOwner to the highest owner reachable from fo and leaves it untouched when fo has
         // none, so callers start it as null and test it afterwards. A user auto construction
         // object steps to its driving passive object, and any other construction element jumps
         // straight to its independent driver.
         Autodesk.AdvanceSteel.CADAccess.FilerObject fo_subelementOwner = null;
         if (fo != null)
         {
            if (fo is Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject)
            {
               var uaco = fo as Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject;
               if (uaco.HasDrivingPassiveConstructionObject)
               {
                  fo_subelementOwner = uaco.DrivingPassiveConstructionObject;
               }
            }
            else if (fo is Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement)
            {
               var ce = fo as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement;
               if (ce.HasDrivingPassiveConstructionObject)
               {
                  //get independent driving parent. We cannot find related item with 'advanced' drivers (child of child)
                  var pco = ce.DrivingPassiveConstructionObject ;
                  if (pco != null)
                  {
                     fo_subelementOwner = GetIndependentDriver(pco);
                     if (null == fo_subelementOwner)
                        fo_subelementOwner = pco;
                  }
               }
            }
         }

         // recurse to get independent owner, because the current one can be subelement too
         // e.g. has/is generated by user/auto elem
         if (fo_subelementOwner != null)
         {
            // Each level overwrites foOwner before recursing, so when the chain ends foOwner holds
            // the outermost owner found. Example: if fo's owner is X and X's owner is Y with
            // nothing above Y, foOwner ends as Y.
            foOwner = fo_subelementOwner;
            GetSubelementOwner(fo_subelementOwner, ref foOwner);
         }
      }

      static internal Autodesk.Revit.DB.ElementId GetParentForSubelement(Autodesk.Revit.DB.Document doc, Guid subelementUid)
      {
         // Returns InvalidElementId when the object can't be opened or is not a subelement, and
         // null when the document has no attachment. Otherwise it returns the Revit id mapped to
         // the owner's unique id.
         Autodesk.AdvanceSteel.CADAccess.FilerObject fo = SteelModelManager.Instance.GetASObject(doc, subelementUid);
         if (fo == null)
         {
            SCAssert.Assert(false, "Can't open AS object");
            return Autodesk.Revit.DB.ElementId.InvalidElementId;
         }

         Guid uidOwner;
         if (!IsSubelement(fo, out uidOwner))
         {
            return Autodesk.Revit.DB.ElementId.InvalidElementId;
         }

         SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
         if (attachment != null)
         {
            return attachment.RevitLink.GetRevitId(uidOwner);
         }

         return null;
      }

      static internal bool IsSubelement(Autodesk.AdvanceSteel.CADAccess.FilerObject fo, out Guid parentUid)
      {
         // A feature whose driver is not an auto construction object always counts as a
         // subelement, reporting its owner or that owner's outermost owner. Anything else counts
         // only when GetSubelementOwner finds an owner; otherwise parentUid stays Guid.Empty.
         bool bIsSubelement = false;
         parentUid = Guid.Empty;

         if (fo != null)
         {
            Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject aco = null;
            Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject feature = fo as Autodesk.AdvanceSteel.ConstructionTypes.FeatureObject;
            if (feature != null)
            {
               aco = feature.DrivingPassiveConstructionObject as Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject;
            }

            if (feature != null && aco == null) // Is this a user defined feature added by AutoConnections
            {
               Autodesk.AdvanceSteel.CADAccess.FilerObject parentFromFeature = feature.GetOwner();

               Autodesk.AdvanceSteel.CADAccess.FilerObject realOwner = null;
               GetSubelementOwner(parentFromFeature, ref realOwner);
               if (realOwner != null)
                  parentUid = realOwner.GetUniqueId();
               else
                  parentUid = parentFromFeature.GetUniqueId();

               bIsSubelement = true;
            }
            else
            {
               Autodesk.AdvanceSteel.CADAccess.FilerObject foOwner = null;
               GetSubelementOwner(fo, ref foOwner);
               if (foOwner != null)
               {
                  parentUid = foOwner.GetUniqueId();
                  bIsSubelement = true;
               }
            }
         }

         return bIsSubelement;
      }

      static internal Autodesk.Revit.DB.Subelement GetRvtSubelementFromASObjHandle(Autodesk.Revit.DB.Document doc, string strHandle)
      {
         // Maps an Advance Steel handle to its unique id, then to the main element recorded for it
         // in SubelementsInfo. When the main element is the object itself, it is not a subelement
         // and null is returned. Otherwise the main element's Revit id and the stored subelement
         // index, where -1 means none, locate the Revit Subelement.
         Autodesk.Revit.DB.Subelement subElem = null;

         SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
         if (attachment == null)
         {
            return subElem;
         }
         RvtExtLink extLink = attachment.RevitLink;

         Guid subElemUid = extLink.GetExtUniqueId(strHandle);
         try
         {
            Guid guidMainElUnique = attachment.SubelementsInfo.GetMainElement(subElemUid);
            if (guidMainElUnique != subElemUid)
            {
               Autodesk.Revit.DB.ElementId idMainEl = extLink.GetRevitId(guidMainElUnique);
               if (idMainEl != Autodesk.Revit.DB.ElementId.InvalidElementId)
               {
                  int nSubelementId = attachment.SubelementsInfo.GetRvtSubelementId(subElemUid);
                  if (nSubelementId != -1)
                  {
                     subElem = doc.GetSubelement(idMainEl, nSubelementId);
                  }
               }
            }
         }
         catch (Exception exc)
         {
            // Exceptions from the lookups are caught here, and null is returned.
            SCAssert.Assert(false, "Failed to get subelement: ", exc);
         }
         return subElem;
      }

      static internal int GetASCodeCheckStatus(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId connectionId)
      {
         // Returns the integer value of StructuralConnectionCodeCheckingStatus. NoText is the
         // result for a null document, an invalid or missing element, a missing attachment, or an
         // Advance Steel object that is not a user auto construction object.
         if (doc == null || Autodesk.Revit.DB.ElementId.InvalidElementId == connectionId)
            return (int)Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus.NoText;

         Autodesk.Revit.DB.Element connection = doc.GetElement(connectionId);
         if (connection == null)
            return (int)Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus.NoText;

         Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus status = Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus.NoText;

         SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
         if (attachment != null)
         {
            RvtExtLink extLink = attachment.RevitLink;
            // The Advance Steel object is found by the handle linked to the Revit id and is read
            // only inside this using scope.
            using (new FabricationReadOnlyTransaction(doc))
            {
               Autodesk.AdvanceSteel.CADAccess.FilerObject fo = Autodesk.AdvanceSteel.CADAccess.FilerObject.GetFilerObjectByHandle(extLink.GetExtHandle(connectionId));
               if (fo != null)
               {
                  var nodeFo = fo as Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject;
                  if (nodeFo != null)
                  {
                     // Only kFails and kOk map to Fails and Ok; every other node status reports
                     // NoText.
                     if (nodeFo.CheckStatus == Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.NodeStatus.kFails)
                     {
                        status = Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus.Fails;
                     }
                     else if (nodeFo.CheckStatus == Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject.NodeStatus.kOk)
                     {
                        status = Autodesk.Revit.DB.Structure.StructuralConnectionCodeCheckingStatus.Ok;
                     }
                  }
               }
            }

         }

         return (int)status;
      }

      static internal void ForceGraphicsRegen(Autodesk.Revit.DB.Document doc, RvtExtLink rel, HashSet<string> elems)
      {
         // Handles with no linked Revit id are skipped, and each linked element has its steel
         // properties marked changed with RemoveRegenDataTask.
         foreach (string handle in elems)
         {
            Autodesk.Revit.DB.ElementId revit_id = rel.GetRevitId(handle);
            if (Autodesk.Revit.DB.ElementId.InvalidElementId != revit_id)
            {
               Autodesk.Revit.DB.Element rvtElem1 = doc.GetElement(revit_id);
               Autodesk.Revit.DB.Steel.SteelElementProperties cell = Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(rvtElem1);
               if (cell != null)
               {
                  cell.SetChanged(Autodesk.Revit.DB.Structure.SteelElementRegenChangeType.RemoveRegenDataTask);
               }
               else
               {
                  SCAssert.Assert(false, "AS associated object without cell?");
               }
            }
         }
      }

      static internal Autodesk.Revit.DB.View Get3dView(Autodesk.Revit.DB.Document doc)
      {
         Autodesk.Revit.DB.View vw3d = null;

         // Collects every view in the document and puts the active view first, so it wins whenever
         // it qualifies. Returns the first view that is 3D, still valid, printable and not a
         // template, or null when none qualifies. A null active view is skipped by the v != null
         // test.
         Autodesk.Revit.DB.FilteredElementCollector viewCollector = new Autodesk.Revit.DB.FilteredElementCollector(doc);
         Autodesk.Revit.DB.ElementClassFilter viewFilter = new Autodesk.Revit.DB.ElementClassFilter(typeof(Autodesk.Revit.DB.View));
         viewCollector.WherePasses(viewFilter);
         List<Autodesk.Revit.DB.Element> allViews = viewCollector.ToElements() as List<Autodesk.Revit.DB.Element>;
         allViews.Insert(0, doc.ActiveView);

         foreach (var elem in allViews)
         {
            Autodesk.Revit.DB.View v = elem as Autodesk.Revit.DB.View;
            if (v != null && v.ViewType == Autodesk.Revit.DB.ViewType.ThreeD && v.IsValidObject && v.CanBePrinted && !v.IsTemplate)
            {
               vw3d = v;
               break;
            }
         }

         return vw3d;
      }

      static internal bool IsAnyTaskInProgress(Autodesk.Revit.DB.Document document, bool bCheckChangeRequests = false)
      {
         // Checks the attachment's task queue first. Only when bCheckChangeRequests is set does it
         // then check pending Revit change requests and finally pending undo tasks. The first
         // non-empty source gives true, and a null document or missing attachment gives false.
         bool bIsInProgress = false;

         if (document == null)
            return bIsInProgress;

         SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
         if (attachment != null)
         {
            Autodesk.SteelConnectionsDB.Tasks.TasksQueue tasks = attachment.Tasks;
            if (tasks != null)
               bIsInProgress = tasks.Any();

            if (!bIsInProgress && bCheckChangeRequests)
            {
               bIsInProgress = attachment.RevitChanges.Any();
               if (!bIsInProgress)
               {
                  UndoInfo undoInfo = attachment.GetUndoInfo();
                  if (undoInfo != null)
                  {
                     var undoTasks = undoInfo.GetPendingTasks();
                     if (undoTasks.Any())
                        bIsInProgress = true;
                  }
               }
            }
         }

         return bIsInProgress;
      }

      static internal T StartAndCommit<T>(Autodesk.Revit.DB.Document doc, string name, Func<T> function, Autodesk.Revit.DB.IFailuresPreprocessor preprocessor = null)
      {
         // Opens a named transaction only when the document is neither already modifiable nor
         // read-only. Inside an open transaction, function runs directly in it and nothing is
         // committed here. The optional failures preprocessor is attached just before commit. On
         // an exception a started transaction is rolled back. If function itself threw, default(T)
         // is returned, but if the commit threw, the value function already returned is still
         // returned.
         T result = default(T);
         Autodesk.Revit.DB.Transaction tx = null;
         try
         {
            if (doc.IsModifiable == false && !doc.IsReadOnly)
            {
               tx = new Autodesk.Revit.DB.Transaction(doc, name);
               tx.Start(); //unsuccessful start() is rare occasion but can be thrown 
            }

            result = function();

            if (tx != null)
            {
               if (preprocessor != null)
               {
                  Autodesk.Revit.DB.FailureHandlingOptions fho = tx.GetFailureHandlingOptions();
                  fho.SetFailuresPreprocessor(preprocessor);
                  tx.SetFailureHandlingOptions(fho);
               }

               tx.Commit(); //unsuccessful commit is not expected and indicates error
            }
         }
         catch (Exception exc)
         {
            if (tx != null && tx.HasStarted())
            {
               tx.RollBack();
               tx.Dispose();
            }

            SCAssert.Assert(false, exc);
         }

         return result;
      }

      static internal Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType LoadConnType(Autodesk.Revit.DB.Document doc, string ruleRunName)
      {
         // Returns null when no palette entry exists for ruleRunName. Otherwise it reuses an
         // existing handler type whose ConnectionGuid equals the palette TypeId. Only when none
         // exists does it create a type from the palette description, category and input points,
         // so repeated calls don't create duplicates.
         Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType result = null;
         PaletteItem paletteTypeInfo = ConnectionTypesContainer.Instance.GetStructuralConnectionData(ruleRunName);
         if (paletteTypeInfo != null)
         {
            List<Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType> allConnections = new List<Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType>();
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc);
            collector.OfClass(typeof(Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType));
            if (collector.Count() > 0)
            {
               allConnections = collector.Cast<Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType>().ToList();
            }

            result = allConnections.Where(x => x.ConnectionGuid.Equals(paletteTypeInfo.TypeId)).FirstOrDefault();
            if (result == null)
            {
               List<Autodesk.Revit.DB.Structure.ConnectionInputPointInfo> inputPointInfos = new List<Autodesk.Revit.DB.Structure.ConnectionInputPointInfo>();
               foreach (InputPointInfo ipInfo in paletteTypeInfo.InputPointsInfo)
               {
                  // One Revit input point info is built per palette input point, keeping the
                  // palette order, selection text, member index and restriction type.
                  inputPointInfos.Add(new Autodesk.Revit.DB.Structure.ConnectionInputPointInfo(ipInfo.PointSelectionText, ipInfo.InputPointRestriction.InputMemberIndex, ipInfo.InputPointRestriction.RestrictionType));
               }
               result = Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType.Create(doc, paletteTypeInfo.Description, paletteTypeInfo.TypeId, paletteTypeInfo.Description, new Autodesk.Revit.DB.ElementId(paletteTypeInfo.GetRvtCategory()), inputPointInfos);
            }
         }

         return result;
      }

      static internal void SaveParametersToType(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Structure.StructuralConnectionHandler connRvt)
      {
         SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
         if (attachment == null)
         {
            return;
         }

         // A positive size means the callback produced a buffer. It is passed to the connection's
         // type through SetDetailedParameters and then released with MarshalBufferManager.Free,
         // even when no type was found. Nothing happens for a size of zero or less.
         IntPtr pBuff = IntPtr.Zero;
         int nSize = SteelModelManager.Instance.ExtModelCallback.GetDetailedParametersBuffer(doc, connRvt.Id, out pBuff);
         if (nSize > 0)
         {
            Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType connType = doc.GetElement(connRvt.GetTypeId()) as Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType;
            if (connType != null)
            {
               connType.SetDetailedParameters(pBuff, nSize, false);
            }
            MarshalBufferManager.Free(pBuff);
         }
      }

      /// Gets all solids of AS construction. 
      static internal IEnumerable<Autodesk.Revit.DB.Solid> GetSolidsFromGeometryElem(Autodesk.Revit.DB.GeometryElement geometryElem)
      {
        // Returns only solids that have faces and positive volume, descending recursively into
        // every geometry instance so that nested instance geometry is included. A null element
        // yields an empty list.
        List<Autodesk.Revit.DB.Solid> list = new List<Autodesk.Revit.DB.Solid>();

        if (null == geometryElem)
          return list;

        IEnumerable<Autodesk.Revit.DB.Solid> geometrySolids = geometryElem.OfType<Autodesk.Revit.DB.Solid>();
        if (null == geometrySolids)
          return list;

        // we are interested only in sloids with volume, hole solids have volume 0
        foreach (var geomSolid in geometrySolids)
        {
          if (!geomSolid.Faces.IsEmpty && geomSolid.Volume > 0)
          {
            list.Add(geomSolid);
          }
        }

        IEnumerable<Autodesk.Revit.DB.GeometryInstance> geometryInstances = geometryElem.OfType<Autodesk.Revit.DB.GeometryInstance>();
        if (null == geometryInstances)
          return list;

        foreach (Autodesk.Revit.DB.GeometryInstance inst in geometryInstances)
        {
          // Each instance's geometry is run through this same method, so its solids pass the same
          // face and volume test.
          list.AddRange(GetSolidsFromGeometryElem(inst.GetInstanceGeometry()));
        }

        return list;
      }
   }
}
