/*
 * Copies everything left in input into output through a 16 KB buffer, stopping once Read returns
 * 0.
 */
using System.IO;

namespace ScaryHouse
{
    public static class StreamExtensions
    {
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }
    }
}
