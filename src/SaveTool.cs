/*
 * Thin wrappers that write values to a BinaryWriter in its little-endian binary format, covering
 * single primitives and strings, arrays, Unity vectors and any struct or class that implements
 * ISaveTool. No overload writes a type tag, and the array overloads write no element count. The
 * bytes therefore only make sense to a reader that knows the exact sequence and lengths that were
 * written.
 */
using UnityEngine;
using System.IO;

public class SaveTool
{
    /// <summary>
    /// Writes four bytes, least significant first; for example, 1 becomes 01 00 00 00.
    /// </summary>
    public static void Write(BinaryWriter writer, int toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, uint toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, long toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, ulong toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, short toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, ushort toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, byte toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, sbyte toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, float toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, double toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// A decimal always takes sixteen bytes.
    /// </summary>
    public static void Write(BinaryWriter writer, decimal toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// The byte count depends on the writer's encoding; with the default UTF-8, 'A' takes one byte
    /// and 'é' takes two.
    /// </summary>
    public static void Write(BinaryWriter writer, char toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// Stored as a single byte, 1 for true and 0 for false.
    /// </summary>
    public static void Write(BinaryWriter writer, bool toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// Writes the raw bytes with no length in front of them, unlike the string overload.
    /// </summary>
    public static void Write(BinaryWriter writer, byte[] toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// Writes count bytes starting at toWrite[index]; for index 2 and count 3, that is elements 2,
    /// 3 and 4.
    /// </summary>
    public static void Write(BinaryWriter writer, byte[] toWrite, int index, int count)
    {
        writer.Write(toWrite, index, count);
    }

    public static void Write(BinaryWriter writer, char[] toWrite)
    {
        writer.Write(toWrite);
    }

    public static void Write(BinaryWriter writer, char[] toWrite, int index, int count)
    {
        writer.Write(toWrite, index, count);
    }

    /// <summary>
    /// Writes the encoded byte length as a 7-bit variable-length prefix and then the bytes, so
    /// "abc" in UTF-8 becomes 03 61 62 63.
    /// </summary>
    public static void Write(BinaryWriter writer, string toWrite)
    {
        writer.Write(toWrite);
    }

    /// <summary>
    /// Returns false and writes nothing for a null array. An empty array returns true and also
    /// writes nothing, so the two cases differ only in the return value. For {1, 2, 3} the output
    /// is twelve bytes, four per element.
    /// </summary>
    public static bool Write(BinaryWriter writer, int[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, uint[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, long[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, ulong[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, short[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, ushort[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, float[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, double[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, decimal[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    public static bool Write(BinaryWriter writer, bool[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index]);
        }

        return true;
    }

    /// <summary>
    /// Null elements are written as empty strings, so they read back as empty rather than null.
    /// Each element still gets its own length prefix, which keeps the later elements in place.
    /// </summary>
    public static bool Write(BinaryWriter writer, string[] toWrite)
    {
        if (toWrite == null)
        {
            return false;
        }

        for (int index = 0; index < toWrite.Length; ++index)
        {
            writer.Write(toWrite[index] ?? string.Empty);
        }

        return true;
    }

    /// <summary>
    /// Eight bytes: x, then y, each as a float.
    /// </summary>
    public static void Write(BinaryWriter writer, Vector2 toWrite)
    {
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
    }

    /// <summary>
    /// Same bytes as the by-value overload; ref only avoids copying the vector at the call.
    /// </summary>
    public static void Write(BinaryWriter writer, ref Vector2 toWrite)
    {
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
    }

    public static void Write(BinaryWriter writer, Vector3 toWrite)
    {
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
        writer.Write(toWrite.z);
    }

    public static void Write(BinaryWriter writer, ref Vector3 toWrite)
    {
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
        writer.Write(toWrite.z);
    }

    /// <summary>
    /// Component order is w, x, y, z, unlike the x-first order of the Vector2 and Vector3
    /// overloads, so a reader must take w first.
    /// </summary>
    public static void Write(BinaryWriter writer, Vector4 toWrite)
    {
        writer.Write(toWrite.w);
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
        writer.Write(toWrite.z);
    }

    public static void Write(BinaryWriter writer, ref Vector4 toWrite)
    {
        writer.Write(toWrite.w);
        writer.Write(toWrite.x);
        writer.Write(toWrite.y);
        writer.Write(toWrite.z);
    }

    /// <summary>
    /// The struct is passed by value, so any state its Write changes stays on the copy; the ref
    /// overload below runs Write on the caller's own variable.
    /// </summary>
    public static void WriteStruct<T>(BinaryWriter writer, T toWrite) where T : struct, ISaveTool
    {
        toWrite.Write(writer);
    }

    public static void WriteStruct<T>(BinaryWriter writer, ref T toWrite) where T : struct, ISaveTool
    {
        toWrite.Write(writer);
    }

    public static void WriteClass<T>(BinaryWriter writer, ref T toWrite) where T : class, ISaveTool, new()
    {
        // A null reference is replaced by a new default instance, which is stored back into the
        // caller's variable and then written, so null is saved as a default object.
        if (toWrite == null)
        {
            toWrite = new T();
        }

        toWrite.Write(writer);
    }
};
