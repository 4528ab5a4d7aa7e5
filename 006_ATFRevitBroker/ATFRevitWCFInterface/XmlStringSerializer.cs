using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ATFRevitWCFInterface
{
    /// <summary>
    /// Writes the broker's results as XML and reads its XML inputs back.
    /// </summary>
    public static class XmlStringSerializer
    {
        public static T FromXmlString<T>( string xml )
        {
            using ( var reader = new StringReader( xml ) )
                return (T)new XmlSerializer( typeof( T ) ).Deserialize( reader );
        }

        public static void WriteToFile<T>( T value, string fileName )
        {
            using ( var writer = new StreamWriter( fileName, false, Encoding.UTF8 ) )
                new XmlSerializer( typeof( T ) ).Serialize( writer, value );
        }
    }
}
