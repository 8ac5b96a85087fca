/*
 * Stores, reads and deletes a user name and password under a target name in the Windows Credential
 * Manager through advapi32, always as a generic credential. The password is kept as the credential
 * blob in UTF-16 bytes: writing converts the string to bytes, and reading turns the byte count
 * back into characters.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SyreRen
{
    /// <summary>
    /// Keeps the user's download account in the Windows Credential Manager, as a generic credential.
    /// </summary>
    static class CredentialManager
    {
        private const int CRED_TYPE_GENERIC = 1;
        private const int CRED_PERSIST_LOCAL_MACHINE = 2;

        /// <summary>
        /// Mirrors the native CREDENTIAL structure field by field, so PtrToStructure and CredWrite
        /// both see the layout the system uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            public int Flags;
            public int Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public int CredentialBlobSize;
            public IntPtr CredentialBlob;
            public int Persist;
            public int AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, int type, int reservedFlag, out IntPtr credentialPtr);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite(ref CREDENTIAL credential, int flags);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredDelete(string target, int type, int flags);

        [DllImport("advapi32.dll")]
        private static extern void CredFree(IntPtr buffer);

        /// <summary>
        /// Reads the user name and password stored for the target. False when there are none.
        /// </summary>
        public static bool ReadCredentials(string target, ref string userName, ref string password)
        {
            IntPtr credentialPtr;
            // On failure, for example when nothing is stored for the target, the ref arguments
            // keep the values the caller passed in.
            if (!CredRead(target, CRED_TYPE_GENERIC, 0, out credentialPtr))
            {
                Logger.WriteToLog("No stored credentials for " + target);
                return false;
            }
            try
            {
                CREDENTIAL credential = (CREDENTIAL)Marshal.PtrToStructure(credentialPtr, typeof(CREDENTIAL));
                userName = credential.UserName;
                // The blob size is in bytes and each UTF-16 character takes two, so a 6-byte blob
                // gives a 3-character password; an empty blob gives an empty string.
                password = credential.CredentialBlobSize > 0 ? Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / 2) : string.Empty;
                return true;
            }
            finally
            {
                // Runs on every successful read, after the values have been taken out of the
                // buffer that CredRead allocated.
                CredFree(credentialPtr);
            }
        }

        /// <summary>
        /// Stores the user name and password for the target, replacing what was there.
        /// </summary>
        public static bool AddDomainUserCredential(string target, string userName, string password)
        {
            // The password is written as UTF-16 bytes with no terminator, which is the form
            // ReadCredentials expects when it halves the size.
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            CREDENTIAL credential = new CREDENTIAL();
            credential.Type = CRED_TYPE_GENERIC;
            credential.TargetName = target;
            credential.UserName = userName;
            credential.CredentialBlobSize = passwordBytes.Length;
            credential.CredentialBlob = Marshal.AllocCoTaskMem(passwordBytes.Length);
            // Local-machine persistence keeps the credential for later logon sessions on this
            // computer.
            credential.Persist = CRED_PERSIST_LOCAL_MACHINE;
            try
            {
                Marshal.Copy(passwordBytes, 0, credential.CredentialBlob, passwordBytes.Length);
                // CredWrite replaces any existing credential with the same target and type.
                bool bWritten = CredWrite(ref credential, 0);
                if (!bWritten)
                {
                    Logger.WriteToLog("Unable to store credentials for " + target + ": error " + Marshal.GetLastWin32Error());
                }
                return bWritten;
            }
            finally
            {
                // The unmanaged copy of the password is freed whether or not the write succeeded.
                Marshal.FreeCoTaskMem(credential.CredentialBlob);
            }
        }

        public static bool DeleteCredentials(string target)
        {
            // Returns false when the delete fails, which includes the case where no credential
            // exists for the target.
            return CredDelete(target, CRED_TYPE_GENERIC, 0);
        }
    }
}
