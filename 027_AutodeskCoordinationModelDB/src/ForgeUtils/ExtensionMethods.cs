using System;
using System.Text;


namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns a URN suitable for use with Derivative, BIM360, and Data Management services.
        /// Derivative service requires a Base64 encoded URN in some URL endpoints.
        /// </summary>
        /// <param name="urn"></param>
        /// <returns>If not already encoded, the Base64 encoded URN; otherwise the URN as given.</returns>

        public static string AsDerivativeServiceUrn(this string urn)
        {
            // Input that does not start with "urn:" is returned unchanged. For example, "urn:x"
            // becomes "dXJuOng=", the standard Base64 of its UTF-8 bytes.
            if (!urn.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
            {
                // Assuming already encoded
                return urn;
            }

            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(urn));
            return encoded;
        }

        public static string AsUrn(this string urn)
        {
            // If we already have a URN, return as-is
            if (urn.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
            {
                return urn;
            }

            // The inverse of AsDerivativeServiceUrn. Input that is not valid Base64 makes
            // Convert.FromBase64String throw a FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(urn));
        }
    }
}
