using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace ATFRevitBroker
{
    internal static class SignatureValidator
    {
        private const string SignedBy = "Autodesk";

        /// <summary>
        /// Verify the signature of the executable file containing this process starts from.
        /// </summary>
        /// <exception cref="VerificationException">
        /// Thrown when the file is not signed by Autodesk or the signature is not verified.
        /// </exception>
        public static void Check( Process process )
        {
            if ( process == null )
                throw new ArgumentNullException( nameof( process ) );
            if ( ValidationRequired )
            {
                Check( process.MainModule.FileName );
            }
        }

        private static bool ValidationRequired
        {
            get
            {
#if ( DEBUG )
                return false;
#else
                return true;
#endif
            }
        }

        /// <summary>
        /// Verify the signature of the executable file containing this process starts from.
        /// </summary>
        /// <exception cref="VerificationException">
        /// Thrown when the file is not signed by Autodesk or the signature is not verified.
        /// </exception>
        public static void Check( string fileName )
        {
            if ( string.IsNullOrWhiteSpace( fileName ) )
                throw new ArgumentNullException( nameof( fileName ) );
            if ( !File.Exists( fileName ) )
                throw new FileNotFoundException( fileName );

            if ( !ValidationRequired )
                return;

            bool isCodeSignedByAutodesk = false;
            try
            {
                var cert = X509Certificate.CreateFromSignedFile( fileName );
                using ( var cert2 = new X509Certificate2( cert ) )
                {
                    using ( var chain = new X509Chain() )
                    {
                        chain.ChainPolicy.VerificationFlags |= X509VerificationFlags.IgnoreNotTimeValid;
                        if ( chain.Build( cert2 ) )
                        {
                            var certSubject = cert2.SubjectName.Name;
                            isCodeSignedByAutodesk = certSubject.IndexOf( SignedBy, comparisonType: StringComparison.OrdinalIgnoreCase ) >= 0;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new VerificationException( fileName ?? "", ex );
            }
            if ( !isCodeSignedByAutodesk )
                throw new VerificationException( fileName ?? "" );
        }
    }
}
