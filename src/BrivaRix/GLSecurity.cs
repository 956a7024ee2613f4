/*
 * Packs byte arrays into an envelope made of a fixed 4-byte header followed by the Rijndael
 * ciphertext of the payload, using ECB mode, PKCS7 padding and a static key, and unpacks it again.
 * IsEncryptedByLCAES recognises the envelope by its leading bytes, EncryptBytesByLCAES builds it,
 * and DecryptBytesByLCAES strips the header before decrypting. The three methods share only the
 * two static arrays, so encrypt and decrypt must use the same header and key.
 */
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace BrivaRix {
    public class GLSecurity {
        /// <summary>
        /// Marker written in front of every ciphertext; callers use it to tell encrypted files from
        /// plain text.
        /// </summary>
        private static byte[] headLCAES = new byte[4] { 0x47, 0x4C, 0x80, 0x52 };
        private static byte[] keyLCAES = Encoding.ASCII.GetBytes("REPLACE_WITH_32_BYTE_AES_KEY____");

        public static bool IsEncryptedByLCAES(byte[] bytes) {
            // The length must be strictly greater than the header, so null, a 4-byte array equal
            // to the header, or anything shorter returns false.
            if(bytes != null && bytes.Length > headLCAES.Length) {
                byte[] _headBytes = new byte[headLCAES.Length];
                System.Array.Copy(bytes, 0, _headBytes, 0, headLCAES.Length);

                if(_headBytes.SequenceEqual(headLCAES)) {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public static byte[] EncryptBytesByLCAES(byte[] bytes) {
            RijndaelManaged myRijndael = new RijndaelManaged();
            myRijndael.Key = keyLCAES;
            myRijndael.Mode = CipherMode.ECB;
            myRijndael.Padding = PaddingMode.PKCS7;
            
            ICryptoTransform encryptor = myRijndael.CreateEncryptor();
            // PKCS7 pads to the next 16-byte block, so a 20-byte input gives 32 bytes of
            // ciphertext and a 36-byte result with the header; an exact 16 bytes still gains a
            // full padding block.
            byte[] _encrypted = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            byte[] _final = new byte[_encrypted.Length + headLCAES.Length];
            System.Array.Copy(headLCAES, 0, _final, 0, headLCAES.Length);
            System.Array.Copy(_encrypted, 0, _final, headLCAES.Length, _encrypted.Length);

            return _final;
        }

        public static byte[] DecryptBytesByLCAES(byte[] bytes) {
            // Precondition: the input carries the header; the first 4 bytes are dropped unchecked,
            // so the input must be at least 4 bytes long.
            byte[] _encrypted = new byte[bytes.Length - headLCAES.Length];
            System.Array.Copy(bytes, headLCAES.Length, _encrypted, 0, bytes.Length - headLCAES.Length);
            
            RijndaelManaged myRijndael = new RijndaelManaged();
            myRijndael.Key = keyLCAES;
            myRijndael.Mode = CipherMode.ECB;
            myRijndael.Padding = PaddingMode.PKCS7;
            
            ICryptoTransform decryptor = myRijndael.CreateDecryptor();
            return decryptor.TransformFinalBlock(_encrypted, 0, _encrypted.Length);
        }
    }
}
