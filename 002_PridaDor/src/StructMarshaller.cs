/*
 * Copies structures to and from byte arrays through a temporary unmanaged buffer sized by
 * Marshal.SizeOf. Each direction allocates, copies and frees that buffer within a single call.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Преобразование структур в массив байтов и обратно
/// </summary>
internal sealed class StructMarshaller
{
    public StructMarshaller()
    {
    }

    public static object BytesToStructure(byte[] data, Type structureType)
    {
        int size = Marshal.SizeOf(structureType);
        // Input shorter than the structure gives null. Longer input is read only up to the
        // structure size, so trailing bytes are ignored.
        if (size > data.Length)
            return null;

        IntPtr buffer = Marshal.AllocHGlobal(size);
        Marshal.Copy(data, 0, buffer, size);
        object result = Marshal.PtrToStructure(buffer, structureType);
        Marshal.FreeHGlobal(buffer);
        return result;
    }

    public static byte[] StructureToBytes(object structure)
    {
        int size = Marshal.SizeOf(structure);
        IntPtr buffer = Marshal.AllocHGlobal(size);
        // fDeleteOld is false because the buffer is newly allocated and holds no earlier structure
        // to release.
        Marshal.StructureToPtr(structure, buffer, false);
        byte[] result = new byte[size];
        Marshal.Copy(buffer, result, 0, size);
        Marshal.FreeHGlobal(buffer);
        return result;
    }
}
