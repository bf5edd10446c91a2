/*
 * Converts a string to UTF-16 bytes, encrypts them with Crypt using the machine store and returns
 * Base64 text; DeCode runs the same steps in reverse. Both return an empty string if any step
 * throws, such as on invalid Base64.
 */
using System;
using System.Text;

namespace McScanner
{
    public class Coding
    {
 
        public static string EnCode(string st)
        {
            Crypt c = new Crypt(Crypt.Store.USE_MACHINE_STORE);
            try
            {
                byte[] buffer = System.Text.Encoding.Unicode.GetBytes(st);           
                return Convert.ToBase64String(c.Encrypt(buffer, null));
            }
            catch { return ""; }
        }

        public static string DeCode(string st)
        {                  
            Crypt c = new Crypt(Crypt.Store.USE_MACHINE_STORE);
            try
            {
                byte[] buffer = Convert.FromBase64String(st);     
                return System.Text.Encoding.Unicode.GetString(c.Decrypt(buffer, null));
            }
            catch { return ""; }
        }
    }
}
