using System.IO;
using System.IO.Compression;

/// <summary>
/// GZip compression of streams.
/// </summary>
public static class GZipHelper
{
    /// <summary>
    /// Reads input to its end and writes it gzip-compressed to output; returns the number of
    /// compressed bytes written. Neither stream is closed.
    /// </summary>
    public static long Compress(Stream input, Stream output)
    {
        using (MemoryStream buffer = new MemoryStream())
        {
            using (GZipStream zip = new GZipStream(buffer, CompressionMode.Compress, true))
            {
                input.CopyTo(zip);
            }
            buffer.Position = 0;
            buffer.CopyTo(output);
            return buffer.Length;
        }
    }

}
