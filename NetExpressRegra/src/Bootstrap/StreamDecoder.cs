using System.IO;

namespace Bootstrap
{
    /// <summary>
    /// The hidden string table is not part of this source and nothing here decodes it: the
    /// resource's bytes are handed back as they are, and an empty table when the assembly has no
    /// such resource (none ships).
    /// </summary>
    internal static class StreamDecoder
    {
        internal static byte[] DecodeWithFallback(long chave, Stream recurso)
        {
            if (recurso == null)
                return new byte[0];
            using (MemoryStream copia = new MemoryStream())
            {
                recurso.CopyTo(copia);
                return copia.ToArray();
            }
        }
    }
}
