// CRC-8 with x8+ x7 + x6 + x4 + x2 + 1

internal static class Crc8
{
    // We do not need the cpu to be too fast. We do not need cache-efficiency. Therefore, it makes more sense to use 1 byte per entry.
    private static readonly byte[] table = CreateTable();

    public static byte ComputeCrc8(byte[] data)
    {
        // Starts from zero with no final XOR, so null and empty input both give 0.
        byte crc = 0;
        if (data == null || data.Length == 0)
        {
            return crc;
        }

        foreach (byte value in data)
        {
            // One table lookup per byte: the table holds the CRC of each possible value of the
            // running CRC XOR the input byte.
            crc = table[crc ^ value];
        }

        return crc;
    }

    private static byte[] CreateTable()
    {
        byte[] result = new byte[256];
        for (int index = 0; index < 256; index++)
        {
            int value = index;
            for (int bit = 0; bit < 8; bit++)
            {
                // When the top bit is set, shifting it out is followed by XOR with the
                // polynomial's low eight bits.
                if ((value & 128) != 0)
                {
                    value = (value << 1) ^ 213;
                } else
                {
                    value <<= 1;
                }
            }

            // The cast drops the bits shifted past bit 7 and keeps the low byte.
            result[index] = (byte) value;
        }

        return result;
    }
}
