using System.Security.Cryptography;

namespace McScanner
{
    /// <summary>
    /// Data protection for Coding: data encrypted here can be decrypted on this machine only.
    /// </summary>
    public class Crypt
    {
        public enum Store
        {
            USE_MACHINE_STORE
        }

        private DataProtectionScope scope;

        public Crypt(Store store)
        {
            scope = DataProtectionScope.LocalMachine;
        }

        public byte[] Encrypt(byte[] data, byte[] entropy)
        {
            return ProtectedData.Protect(data, entropy, scope);
        }

        public byte[] Decrypt(byte[] data, byte[] entropy)
        {
            return ProtectedData.Unprotect(data, entropy, scope);
        }
    }
}
