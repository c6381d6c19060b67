// Stand-in for the maker's Racelogic.Core library: turns sequential-layout structs into their
// marshalled bytes and back, as the settings file stores them.
namespace Racelogic.Core;

using System.Runtime.InteropServices;

public static class StructureFunctions
{
    /// <summary>The struct's marshalled bytes; any layout padding is zero.</summary>
    public static byte[] StructureToByteArray(object structure)
    {
        var bytes = new byte[Marshal.SizeOf(structure)];
        var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
        }
        finally
        {
            handle.Free();
        }

        return bytes;
    }

    /// <summary>Reads a struct of the given type from the start of the bytes.</summary>
    public static object Create(byte[] bytes, Type type)
    {
        var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type)!;
        }
        finally
        {
            handle.Free();
        }
    }
}
