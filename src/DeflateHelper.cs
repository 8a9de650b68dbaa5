/*
 * Converts between UTF-8 text and zlib-framed compressed bytes with Ionic.Zlib's ZlibStream. Text
 * can be decompressed from a stream or from a byte array, and compressed into a byte array.
 * Decompression catches any exception, logs it through Trace.LogError and returns an empty string,
 * so an empty result can mean either an empty payload or a failure.
 */
using System;
using System.Text;
using System.IO;

using Ionic.Zlib;

	public class DeflateHelper
	{
		//解压
        public static string DeflateDecompress(Stream st)
        {
            try
            {
                // The caller's stream is closed when these using blocks end: disposing the reader
                // disposes the ZlibStream, which was opened without leaveOpen.
                using (ZlibStream gs = new ZlibStream(st, CompressionMode.Decompress))
                {
                    using (StreamReader reader = new StreamReader(gs, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex.Message
                    + "; Data:" + ex.Data
                    + ";Source: " + ex.Source
                    + ";Source:" + ex.StackTrace
                    + ";InnerException:" + ex.InnerException);
            }
            return string.Empty;
        }
        public static string DeflateDecompress(byte[] buffer)
        {
            try
            {
                using (MemoryStream source = new MemoryStream(buffer))
                {
                    using (ZlibStream gs = new ZlibStream(source, CompressionMode.Decompress))
                    {
                        using (StreamReader reader = new StreamReader(gs, Encoding.UTF8))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex.Message
                    + "; Data:" + ex.Data
                    + ";Source: " + ex.Source
                    + ";Source:" + ex.StackTrace
                    + ";InnerException:" + ex.InnerException);
            }
            return string.Empty;
        }

		//压缩
		public static byte[] DeflateCompress (string strSource)
		{
			// The limit counts UTF-16 characters, not bytes. For example, 8192 Chinese characters
			// pass this check but encode to about 24576 UTF-8 bytes.
			if (strSource==null || strSource.Length > 8192) {
				throw new ArgumentException ("字符串为空或长度太大！");
			}
			byte[] bData = Encoding.UTF8.GetBytes (strSource);
			using (MemoryStream mOutStream = new MemoryStream()) {
				// leaveOpen is true, so closing the zlib stream flushes the final compressed block
				// and trailer while the MemoryStream stays readable for ToArray below.
				using (ZlibStream mZip = new ZlibStream(mOutStream, CompressionMode.Compress, true))
				{
					mZip.Write(bData, 0, bData.Length);
					mZip.Close();
				}
				byte[] output = mOutStream.ToArray ();
				mOutStream.Close ();
				return output;
			}
		}

	}
