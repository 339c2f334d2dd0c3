namespace LANVETEC.Service.Encryption
{
    using System;

    /// <summary>
    /// Class XXTea
    /// </summary>
    public class XXTea
    {
        /// <summary>
        /// Encrypt text using XXTea encryption algorithm using password.
        /// </summary>
        /// <param name="text">Binary encryptable data product to be encrypted.</param>
        /// <param name="password">First 16 bytes of password are used as key. Password must be 16 bytes long</param>
        /// <returns>Encrypted text</returns>
        public static byte[] Encrypt(byte[] text, byte[] password)
        {
            // Empty input returns an empty array before the password is checked, so a short
            // password is not reported in that case.
            if (text.Length == 0)
            {
                return new byte[0]; // Algorithm doesn't work with 0 length arrays. Other implementations may be more sophisticated.
            }

            // Longer passwords are accepted, but only the first 16 bytes form the key. Passwords
            // sharing those 16 bytes encrypt identically.
            if (password.Length < 16)
            {
                throw new ArgumentException("Password must be at least 16 bytes");
            }

            // Input is zero-padded to whole 32-bit words, at least two, so the output length is
            // rounded up to a multiple of 4: 5 bytes in gives 8 bytes out, and so do 3.
            uint[] textUInt32 = ToLongs(text);
            if (textUInt32.Length == 1)
            {
                Array.Resize(ref textUInt32, 2); // Algorithm doesn't work for n<2, so a zero word is added
            }

            byte[] keyBytes = new byte[16];
            Array.Copy(password, keyBytes, 16);
            uint[] key = ToLongs(keyBytes);
            uint lenTxt = (uint)textUInt32.Length;
            uint y = textUInt32[lenTxt - 1]; //// Initialization for encryption
            uint z = textUInt32[0];          //// Initialization for encryption
            // This is the standard XXTEA delta. Encrypt and Decrypt must use the same value and
            // round count, or decryption yields wrong data.
            const uint delta = 0x9E3779B9;
            uint q;
            // Fewer words get more rounds: 2 words give 6 + 26 = 32 rounds, 13 words give 10, and
            // 53 or more give 6.
            uint rounds = 6 + 52 / lenTxt; //// (Changed to Marek's more efficient algorithm)
            uint sum = 0;                   //// Initialization for encryption
            uint e = 0;

            while (rounds-- > 0) /// encrypt
            {
                sum += delta; //// (Changed to Marek's more efficient algorithm)
                q = (sum >> 2) & 3;
                e = 0;
                for (; e < lenTxt - 1; e++)
                {
                    z = textUInt32[e + 1];
                    // All arithmetic relies on uint wraparound; in a checked context these
                    // additions would throw OverflowException.
                    y = textUInt32[e] += ((y >> 5 ^ z << 2) + (z >> 3 ^ y << 4) ^ (sum ^ z) + (key[(e & 3) ^ q] ^ y));
                }

                z = textUInt32[0];
                y = textUInt32[lenTxt - 1] += ((y >> 5 ^ z << 2) + (z >> 3 ^ y << 4) ^ (sum ^ z) + (key[(e & 3) ^ q] ^ y));
            }

            return ToBytes(textUInt32);
        }

        /// <summary>
        /// Decrypt text using XXTea encryption algorithm using password.
        /// </summary>
        /// <param name="ciphertext">Encrypted text to be decrypted.</param>
        /// <param name="password">First 16 bytes of password are used as key. Password must be 16 bytes long.</param>
        /// <returns>Decrypted text</returns>
        public static byte[] Decrypt(byte[] ciphertext, byte[] password)
        {
            if (ciphertext.Length == 0)
            {
                return new byte[0]; // Algorithm doesn't work with 0 length arrays. Other implementations may be more sophisticated.
            }

            if (password.Length < 16)
            {
                throw new ArgumentException("Password must be at least 16 bytes");
            }

            // Convert text array to 32 bit unsigned integers
            uint[] textUInt32 = ToLongs(ciphertext);

            // Convert password to 32 bit unsigned integers
            byte[] keyBytesArray = new byte[16];
            Array.Copy(password, keyBytesArray, 16);

            uint[] key = ToLongs(keyBytesArray);

            uint lenTxt = (uint)textUInt32.Length;

            // Algorithm initialization stage
            uint y = textUInt32[0];   //// Initialization for decryption

            uint z = textUInt32[lenTxt - 1];   //// Initialization for decryption

            const uint delta = 0x9E3779B9;

            uint q;

            // The sum starts at the round count times delta, wrapping modulo 2^32, so it steps
            // back through the same sums the encryption reached.
            uint sum = (6 + 52 / lenTxt) * delta; //// (Changed to Marek's more efficient algorithm)

            uint e = 0;   //// Initiation for decryption

            while (sum != 0)
            {
                q = (sum >> 2) & 3;
                e = lenTxt - 1;
                // Words are processed from last to first, the reverse of Encrypt, each step
                // undoing one addition.
                for (; e > 0; e--)
                {
                    z = textUInt32[e - 1];
                    y = textUInt32[e] -= ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (key[(e & 3) ^ q] ^ z));
                }

                z = textUInt32[lenTxt - 1];
                y = textUInt32[0] -= ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (key[(e & 3) ^ q] ^ z));
                // The loop ends when the sum returns to zero, after exactly the encryption's round
                // count.
                sum -= delta;
            }

            // Zero padding added before encryption is still present, and the result is always a
            // multiple of 4 bytes.
            return ToBytes(textUInt32);
        }

        /// <summary>
        /// Convert byte array to unsigned 32 bit integer.
        /// </summary>
        /// <param name="s">Byte array</param>
        /// <returns>32 bit unsigned integer</returns>
        private static uint[] ToLongs(byte[] s)
        {
            // The word count is the byte count divided by 4, rounded up: 5 bytes give 2 words.
            uint[] tempArray = new uint[(int)Math.Ceiling((decimal)s.Length / 4)];

            // Copy the buffer into the uint arrays
            for (int i = 0; i < tempArray.Length; i++)
            {
                // Bytes are packed little-endian, with missing trailing bytes counted as zero:
                // {0x01, 0x02, 0x03} gives 0x00030201.
                tempArray[i] = s[(i * 4) + 0]
                    | ((i * 4) + 1 >= s.Length ? 0 : (uint)(s[(i * 4) + 1] << 8))
                    | ((i * 4) + 2 >= s.Length ? 0 : (uint)(s[(i * 4) + 2] << 16))
                    | ((i * 4) + 3 >= s.Length ? 0 : (uint)(s[(i * 4) + 3] << 24));
            }

            return tempArray;
        }

        /// <summary>
        /// Unsigned 32 bit integer to byte array
        /// </summary>
        /// <param name="l">32 bit unsigned integer</param>
        /// <returns>byte array</returns>
        private static byte[] ToBytes(uint[] l)
        {
            // This is the inverse of ToLongs, also little-endian, and always writes 4 bytes per
            // word.
            var bytes = new byte[l.Length * 4];
            for (int i = 0; i < l.Length; i++)
            {
                bytes[i * 4] = (byte)(l[i] & 0xff);
                bytes[(i * 4) + 1] = (byte)(l[i] >> 8);
                bytes[(i * 4) + 2] = (byte)(l[i] >> 16);
                bytes[(i * 4) + 3] = (byte)(l[i] >> 24);
            }

            return bytes;
        }
    }
}
