/*
 * Loads a manifest resource once into a byte array and serves length-prefixed UTF-16 strings from
 * it by byte offset. The static constructor fills the array through StreamDecoder, and GetString
 * reads the string that starts at a given offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace Bootstrap
{
    internal class StringResources
    {
        internal static readonly byte[] DecodedResource;
        static StringResources()
        {
            if (DecodedResource != null)
            {
                return;
            }
            string s = "TmV0RXhwcmVzc1JlZ3JhJA==";
            byte[] bytes = Convert.FromBase64String(s);
            s = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
            StringResources.DecodedResource = StreamDecoder.DecodeWithFallback(97L, manifestResourceStream);
        }
        /// <summary>
        /// The prefix width comes from the top bits of the first byte: 0x means one byte with a
        /// 7-bit length, 10 means two bytes with a 14-bit length, 11 means four bytes with a 30-bit
        /// length. For example, bytes 0x81 0x04 give (1 &lt;&lt; 8) | 4 = 260. The length counts
        /// bytes, not characters, so 260 bytes yield 130 UTF-16 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int num = 0;
            if ((DecodedResource[offset] & 128) == 0)
            {
                num = DecodedResource[offset];
                offset++;
            }
            else if ((DecodedResource[offset] & 64) == 0)
            {
                num = ((DecodedResource[offset] & 127) << 8);
                num |= DecodedResource[offset + 1];
                offset += 2;
            }
            else
            {
                num = ((DecodedResource[offset] & 63) << 24);
                num |= DecodedResource[offset + 1] << 16;
                num |= DecodedResource[offset + 2] << 8;
                num |= DecodedResource[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string without reading past the prefix.
            if (num < 1)
            {
                return string.Empty;
            }
            string @string = Encoding.Unicode.GetString(DecodedResource, offset, num);
            // Interning makes repeated calls for the same offset return one shared instance.
            return string.Intern(@string);
        }
    }
}
