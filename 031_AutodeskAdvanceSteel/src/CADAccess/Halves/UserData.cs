namespace Autodesk.AdvanceSteel.CADAccess
{
    using System;

    /// <summary>
    /// The other half of FilerObject, as part 018 keeps its own data with a steel object: the object's permanent user
    /// data by name (bytes kept with the object and saved with its drawing).
    /// </summary>
    public partial class FilerObject
    {
        /// <summary>
        /// The data of the name; null when the object has none.
        /// </summary>
        public unsafe byte[] GetUserData(string name)
        {
            byte[] data = m_pFilerObject != null ? NativeMethods.GetObjectValue(m_pFilerObject, "UserData." + name, null) as byte[] : null;
            GC.KeepAlive(this);
            return data;
        }

        /// <summary>
        /// Keeps the data under the name, in place of what the object had (null keeps none).
        /// </summary>
        public unsafe void SetUserData(string name, byte[] data)
        {
            if (m_pFilerObject != null)
                NativeMethods.SetObjectValue(m_pFilerObject, "UserData." + name, data);
            GC.KeepAlive(this);
        }
    }
}
