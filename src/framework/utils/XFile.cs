/*
 * Writes protobuf-net objects to files and reads them back, in one of two forms: zlib-compressed,
 * or AES-encrypted behind an MD5 check. Each save serializes the object to bytes, transforms them
 * and hands them to Write, which creates the folder first. Each load returns null for a missing
 * file. Inside its try block, any exception also gives null, so callers can't tell a damaged file
 * from an absent one. Create builds a new Aes on every call, so no cipher state is shared between
 * calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ComponentAce.Compression.Libs.zlib;
using ProtoBuf;

namespace framework.utils
{
    /// <summary>
    /// Protobuf files: compressed (SaveProtobufFile), or encrypted with two keys (SaveData). A
    /// missing, damaged or wrongly keyed file reads back as null.
    /// </summary>
    public class XFile
    {
        public static void SaveProtobufFile<T>(string path, T vo)
        {
            Write(path, Zlib.compressBytes(Serialize(vo)));
        }

        public static T GetProtobufFile<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return Deserialize<T>(Zlib.deCompressBytes(File.ReadAllBytes(path)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// AES with a key made from key and an IV made from key2; the plain bytes carry their own
        /// hash so that damage or other keys are noticed.
        /// </summary>
        public static void SaveData<T>(string path, T vo, string key, string key2)
        {
            byte[] data = Serialize(vo);
            // The plain bytes are laid out as the 16-byte MD5 of the serialized data, then the
            // data itself, and GetData splits them at 16. For example, 40 bytes of data give 56
            // plain bytes, which the default PKCS7 padding of EncryptCbc fills out to 64 encrypted
            // bytes.
            byte[] plain = MD5.HashData(data).Concat(data).ToArray();
            using (Aes aes = Create(key, key2))
            {
                // The IV is rebuilt from key2 and is not stored in the file, so GetData must be
                // given the same key2 as well as the same key.
                Write(path, aes.EncryptCbc(plain, aes.IV));
            }
        }

        public static T GetData<T>(string path, string key, string key2) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                byte[] plain;
                using (Aes aes = Create(key, key2))
                {
                    // A wrong key usually breaks the padding here and throws, which the catch
                    // turns into null. When the padding happens to pass, the MD5 compare below
                    // rejects the data.
                    plain = aes.DecryptCbc(File.ReadAllBytes(path), aes.IV);
                }
                // These are the bytes after the hash prefix. A file that decrypts to fewer than 16
                // bytes gives a shorter prefix, so the compare fails and the result is null.
                byte[] data = plain.Skip(16).ToArray();
                if (!MD5.HashData(data).SequenceEqual(plain.Take(16)))
                {
                    return null;
                }
                return Deserialize<T>(data);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Aes Create(string key, string key2)
        {
            Aes aes = Aes.Create();
            // SHA-256 gives the 32-byte key that AES-256 needs, and MD5 gives a 16-byte IV, the
            // AES block size. A null key or key2 hashes the same as an empty string.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key2 ?? string.Empty));
            return aes;
        }

        private static byte[] Serialize<T>(T vo)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, vo);
                return stream.ToArray();
            }
        }

        private static T Deserialize<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        private static void Write(string path, byte[] bytes)
        {
            // GetDirectoryName gives empty or null for a bare file name, so nothing is created in
            // that case. WriteAllBytes replaces any existing file.
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, bytes);
        }
    }
}
