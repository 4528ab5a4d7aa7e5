using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Keeps with each steel object, in its permanent user data (saved with the drawing, so kept across sessions), the
   /// data that the host side makes of it, as bytes: its graphics generation history (GraphicalDataSerializer) and its
   /// sub-element map (each sub-element's id, host sub-id and direct parent). An object with none gives no history
   /// and an empty map.
   /// </summary>
   internal static class AsyncRvtDataSerializer
   {
      private const string GraphicalDataName = "RvtGraphicalData";
      private const string SubelementsDataName = "RvtSubelementsData";

      internal static void SaveGraphicalData(FilerObject fo, GraphicsGenerationDataHistory history)
      {
         SaveGraphicalData(fo, new GraphicalDataSerializer().Save(history));
      }

      internal static void SaveGraphicalData(FilerObject fo, byte[] data)
      {
         Store(GraphicalDataName, fo, data);
      }

      internal static GraphicsGenerationDataHistory LoadGraphicalData(FilerObject fo)
      {
         return new GraphicalDataSerializer().Load(fo.GetUserData(GraphicalDataName));
      }

      internal static void SaveSubelementsData(FilerObject fo, IDictionary<Guid, SubelementsInfo.SubelementInfo> subelements)
      {
         byte[] data = null;
         if (subelements != null)
         {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
               writer.Write(subelements.Count);
               foreach (var one in subelements)
               {
                  writer.Write(one.Key.ToByteArray());
                  writer.Write(one.Value.rvtSubId);
                  writer.Write(one.Value.directParentId.ToByteArray());
               }
               writer.Flush();
               data = ms.ToArray();
            }
         }
         Store(SubelementsDataName, fo, data);
      }

      internal static IDictionary<Guid, SubelementsInfo.SubelementInfo> LoadSubelementsData(FilerObject fo)
      {
         var subelements = new Dictionary<Guid, SubelementsInfo.SubelementInfo>();
         byte[] data = fo.GetUserData(SubelementsDataName);
         if (data != null)
         {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
            {
               int count = reader.ReadInt32();
               for (int i = 0; i < count; i++)
               {
                  var info = new SubelementsInfo.SubelementInfo();
                  info.subId = new Guid(reader.ReadBytes(16));
                  info.rvtSubId = reader.ReadInt32();
                  info.directParentId = new Guid(reader.ReadBytes(16));
                  subelements[info.subId] = info;
               }
            }
         }
         return subelements;
      }

      /// <summary>
      /// No data (null or empty) takes away what the object had.
      /// </summary>
      private static void Store(string name, FilerObject fo, byte[] data)
      {
         fo.SetUserData(name, data == null || data.Length == 0 ? null : data);
      }
   }
}
