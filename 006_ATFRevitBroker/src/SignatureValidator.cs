using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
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
                // The file's content is checked against its signature first: a file changed after
                // it was signed fails here, whatever certificate it still carries.
                if ( !IsContentSigned( fileName ) )
                    throw new VerificationException( fileName );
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

        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid( "00AAC56B-CD44-11d0-8CC2-00C04FC295EE" );
        private const int CERT_E_EXPIRED = unchecked( (int)0x800B0101 );

        /// <summary>
        /// Whether the file's signature matches its content. A certificate out of its validity
        /// period is accepted, as the chain check below accepts it.
        /// </summary>
        private static bool IsContentSigned( string fileName )
        {
            var fileInfo = new WinTrustFileInfo { pcwszFilePath = fileName };
            IntPtr pFile = Marshal.AllocHGlobal( Marshal.SizeOf( typeof( WinTrustFileInfo ) ) );
            try
            {
                Marshal.StructureToPtr( fileInfo, pFile, false );
                int result = WinVerifyTrust( new IntPtr( -1 ), WINTRUST_ACTION_GENERIC_VERIFY_V2, new WinTrustData { pFile = pFile } );
                return result == 0 || result == CERT_E_EXPIRED;
            }
            finally
            {
                Marshal.DestroyStructure( pFile, typeof( WinTrustFileInfo ) );
                Marshal.FreeHGlobal( pFile );
            }
        }

        [DllImport( "wintrust.dll", CharSet = CharSet.Unicode )]
        private static extern int WinVerifyTrust( IntPtr hwnd, [MarshalAs( UnmanagedType.LPStruct )] Guid action, WinTrustData data );

        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
        private class WinTrustFileInfo
        {
            public int cbStruct = Marshal.SizeOf( typeof( WinTrustFileInfo ) );
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout( LayoutKind.Sequential )]
        private class WinTrustData
        {
            public int cbStruct = Marshal.SizeOf( typeof( WinTrustData ) );
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public int dwUIChoice = 2; // no user interface
            public int fdwRevocationChecks; // none: the chain check below checks revocation
            public int dwUnionChoice = 1; // a file
            public IntPtr pFile;
            public int dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public int dwProvFlags;
            public int dwUIContext;
            public IntPtr pSignatureSettings;
        }
    }
}
