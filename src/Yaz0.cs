using System;
using System.Buffers.Binary;
using System.IO;

namespace cynovex.Helper
{
    public static class Yaz0
    {
        /// <summary>
        /// Writes a Yaz0 stream: a 16-byte header, then groups of up to eight items, each group led
        /// by a flag byte whose bits, highest first, mark literal bytes.
        /// </summary>
        public static void Encode(byte[] src, int srcSize, Stream output)
        {
            // The worst case is every byte being a literal: 16 header bytes, srcSize literals and
            // at most srcSize/8+1 flag bytes.
            byte[] dst = new byte[17 + srcSize + srcSize / 8];
            "Yaz0"u8.CopyTo(dst);
            BinaryPrimitives.WriteInt32BigEndian(dst.AsSpan(4), srcSize);
            // Header bytes 8 to 15 stay zero from the array's initialization.
            int n = 16;
            for (int pos = 0, k = 0, code = 0; pos < srcSize; k++)
            {
                if (k % 8 == 0)
                    code = n++;

                // The longest, nearest match up to 0x1000 back.
                int max = Math.Min(0x111, srcSize - pos);
                int best = 0;
                int d = 0;
                // The scan starts from the nearest position and only replaces on a strictly longer
                // match, so the nearest of equal matches wins; a match may overlap pos.
                for (int from = pos - 1; from >= 0 && from >= pos - 0x1000 && best < max; from--)
                {
                    int len = 0;
                    while (len < max && src[from + len] == src[pos + len])
                        len++;
                    if (len > best)
                    {
                        best = len;
                        // Distance minus one, ranging 0 to 0xFFF.
                        d = pos - from - 1;
                    }
                }

                if (best < 3)
                {
                    dst[code] |= (byte)(0x80 >> k % 8);
                    dst[n++] = src[pos++];
                    continue;
                }
                // For example, best 5 with d 0x123 gives 0x31 0x23, and best 0x20 gives 0x01 0x23
                // 0x0E.
                dst[n++] = (byte)((best <= 0x11 ? (best - 2) << 4 : 0) | d >> 8);
                dst[n++] = (byte)d;
                if (best > 0x11)
                    dst[n++] = (byte)(best - 0x12);
                pos += best;
            }
            output.Write(dst, 0, n);
        }
    }
}
