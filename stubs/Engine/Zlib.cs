// Stand-in for the ComponentAce zlib library's Zlib helper: compress and decompress are handed on
// to .NET's System.IO.Compression.ZLibStream.
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    public static class Zlib
    {
        public static byte[] compressBytes(byte[] bytes)
        {
            using (var output = new MemoryStream())
            {
                using (var z = new ZLibStream(output, CompressionLevel.Optimal)) z.Write(bytes, 0, bytes.Length);
                return output.ToArray();
            }
        }

        public static byte[] deCompressBytes(byte[] bytes)
        {
            using (var z = new ZLibStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                z.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
