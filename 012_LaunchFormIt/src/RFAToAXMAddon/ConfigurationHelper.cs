/*
 * Keeps the user's recent family and content library paths in an XML file under
 * LocalApplicationData\Autodesk\FormItConversion. Read loads that file, or creates it with
 * defaults: an empty family path and a fixed content path. Write overwrites the file through Save,
 * which opens it with FileMode.Truncate, so the file must already exist, as it does after Read has
 * run once. PersistableObject does the XmlSerializer work for any derived type.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace RFAToAXMAddon
{
    class ConfigurationHelper
    {
        private static string UserLocalConfigFilePath
        {
            get
            {
                string localCachePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk");
                localCachePath = System.IO.Path.Combine(localCachePath, "FormItConversion");
                return  System.IO.Path.Combine(localCachePath, "RFAToAXMAddon.xml");
            }
        }

        public static RecentPaths Read()
        {
            RecentPaths recentPaths = null;

            if (System.IO.File.Exists(UserLocalConfigFilePath))
            {
                // Deserialization errors from a malformed file are not caught here and reach the
                // caller.
                recentPaths = PersistableObject.Load<RecentPaths>(UserLocalConfigFilePath);
            }
            else
            {
                recentPaths = new RecentPaths();
                recentPaths.FamilyLibraryPath = string.Empty;
                recentPaths.ContentLibraryPath = @"C:\FormIt360\Contents";
                // The defaults are written at once, so a later Write finds an existing file to
                // truncate.
                recentPaths.Create<RecentPaths>(UserLocalConfigFilePath);
            }

            return recentPaths;
        }

        public static void Write(RecentPaths recentPaths)
        {
            recentPaths.Save<RecentPaths>(UserLocalConfigFilePath);
        }
    }

    [Serializable]
    public class RecentPaths : PersistableObject
    {
        /// <summary>
        /// XmlSerializer writes these public properties as elements; a property without a setter
        /// would not be round-tripped.
        /// </summary>
        public string FamilyLibraryPath { get; set; }
        public string ContentLibraryPath { get; set; }
    }

    public class PersistableObject
    {
        public static T Load<T>(string fileName)
        where T : PersistableObject, new()
        {
            T instance = null;
            XmlSerializer deserializer  = null;
            using (FileStream fs = File.OpenRead(fileName))
            {
                deserializer = new XmlSerializer(typeof(T));
                instance = deserializer.Deserialize(fs) as T;
            }

            return instance;
        }

        public void Save<T>(string fileName)
            where T : PersistableObject
        {
            // Truncate empties the existing file before the new XML is written; it throws if the
            // file is missing.
            using (FileStream fs = new FileStream(fileName, FileMode.Truncate))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(fs, this);
            }
        }

        public void Create<T>(string fileName)
            where T : PersistableObject
        {
            // The directory is created first because opening the file with CreateNew does not
            // create missing folders.
            string path = System.IO.Path.GetDirectoryName(fileName);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // CreateNew throws if the file already exists, so this is only for first-time setup.
            using (FileStream fs = new FileStream(fileName, FileMode.CreateNew))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(fs, this);
            }
        }
    }
}
