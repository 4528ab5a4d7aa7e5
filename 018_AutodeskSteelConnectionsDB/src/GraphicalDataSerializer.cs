using System;
using System.IO;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Writes a graphics generation history as bytes and reads it back: the number of pieces, then each piece's key
   /// and its id.
   /// </summary>
   internal class GraphicalDataSerializer
   {
      internal byte[] Save(GraphicsGenerationDataHistory history)
      {
         if (history == null)
         {
            return null;
         }
         using (MemoryStream ms = new MemoryStream())
         using (BinaryWriter writer = new BinaryWriter(ms))
         {
            writer.Write(history.Pieces.Count);
            foreach (var piece in history.Pieces)
            {
               writer.Write(piece.Key);
               writer.Write(piece.Value.ToByteArray());
            }
            writer.Flush();
            return ms.ToArray();
         }
      }

      internal GraphicsGenerationDataHistory Load(byte[] data)
      {
         if (data == null || data.Length == 0)
         {
            return null;
         }
         GraphicsGenerationDataHistory history = new GraphicsGenerationDataHistory();
         using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
         {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
               string key = reader.ReadString();
               history.Pieces[key] = new Guid(reader.ReadBytes(16));
            }
         }
         return history;
      }
   }
}
