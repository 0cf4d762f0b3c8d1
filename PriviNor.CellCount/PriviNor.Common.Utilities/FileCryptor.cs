using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PriviNor.Common.Utilities
{
    /// <summary>
    /// Encrypts and decrypts the program's saved analysis files with AES-256 (CBC, PKCS7). An
    /// encrypted file is the 8-byte marker "PNCRYPT1", a 16-byte random IV, then the cipher text.
    /// A file without the marker is taken as plain XML.
    /// </summary>
    public class FileCryptor
    {
        private static readonly byte[] c_Marker = Encoding.ASCII.GetBytes("PNCRYPT1");
        private const int c_IVLength = 16;

        private static readonly FileCryptor m_Instance = new FileCryptor();

        private readonly byte[] m_Key;

        private FileCryptor()
        {
            using (SHA256 sha = SHA256.Create())
            {
                m_Key = sha.ComputeHash(Encoding.UTF8.GetBytes("PriviNor.Common.Utilities.FileCryptor"));
            }
        }

        public static FileCryptor GetInstance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// True when the file starts with the encryption marker.
        /// </summary>
        public bool IsXmlFileEncryted(string fileName)
        {
            byte[] head = new byte[c_Marker.Length];
            int read = 0;
            using (FileStream stream = File.OpenRead(fileName))
            {
                int n;
                while (read < head.Length && (n = stream.Read(head, read, head.Length - read)) > 0)
                {
                    read += n;
                }
            }
            if (read < head.Length)
            {
                return false;
            }
            for (int i = 0; i < head.Length; i++)
            {
                if (head[i] != c_Marker[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the encrypted form of source to destination. The source is read whole first, so
        /// both may be the same file.
        /// </summary>
        public void EncryptFile(string source, string destination)
        {
            byte[] plain = File.ReadAllBytes(source);
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                aes.GenerateIV();
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                using (FileStream stream = new FileStream(destination, FileMode.Create, FileAccess.Write))
                {
                    stream.Write(c_Marker, 0, c_Marker.Length);
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    stream.Write(cipher, 0, cipher.Length);
                }
            }
        }

        /// <summary>
        /// Writes the decrypted content of an encrypted source to destination. Throws
        /// CryptographicException when the source is not a file this class encrypted.
        /// </summary>
        public void DecryptFile(string source, string destination)
        {
            byte[] data = File.ReadAllBytes(source);
            int headerLength = c_Marker.Length + c_IVLength;
            if (data.Length < headerLength)
            {
                throw new CryptographicException("The file is not an encrypted file.");
            }
            byte[] iv = new byte[c_IVLength];
            Buffer.BlockCopy(data, c_Marker.Length, iv, 0, c_IVLength);
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                aes.IV = iv;
                byte[] plain;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    plain = decryptor.TransformFinalBlock(data, headerLength, data.Length - headerLength);
                }
                File.WriteAllBytes(destination, plain);
            }
        }
    }
}
