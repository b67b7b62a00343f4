/*
 * Static helpers that pull values from a BinaryReader in the order a matching writer put them;
 * nothing in the stream marks types or field boundaries. Single values come back through out
 * parameters. Arrays passed by ref without a length are filled in place at their current size,
 * while overloads given a length reuse or allocate an array of exactly that size. The by-value
 * overloads for vectors and structs are marked obsolete as errors, so only the ref forms compile,
 * and ReadStruct and ReadClass hand the reader to the type's own ILoadTool.Read.
 */
using System.IO;

public class LoadTool
{
    #region PRIMITIVES
    public static void Read(BinaryReader reader, out int toRead)
    {
        // ReadInt32 takes four little-endian bytes and throws EndOfStreamException when fewer
        // remain. The other primitive readers below behave the same way at their own widths.
        toRead = reader.ReadInt32();
    }
    public static void Read(BinaryReader reader, out uint toRead)
    {
        toRead = reader.ReadUInt32();
    }
    public static void Read(BinaryReader reader, out long toRead)
    {
        toRead = reader.ReadInt64();
    }
    public static void Read(BinaryReader reader, out ulong toRead)
    {
        toRead = reader.ReadUInt64();
    }
    public static void Read(BinaryReader reader, out short toRead)
    {
        toRead = reader.ReadInt16();
    }
    public static void Read(BinaryReader reader, out ushort toRead)
    {
        toRead = reader.ReadUInt16();
    }
    public static void Read(BinaryReader reader, out byte toRead)
    {
        toRead = reader.ReadByte();
    }
    public static void Read(BinaryReader reader, out sbyte toRead)
    {
        toRead = reader.ReadSByte();
    }
    public static void Read(BinaryReader reader, out float toRead)
    {
        toRead = reader.ReadSingle();
    }
    public static void Read(BinaryReader reader, out double toRead)
    {
        toRead = reader.ReadDouble();
    }
    public static void Read(BinaryReader reader, out decimal toRead)
    {
        // A decimal takes 16 bytes.
        toRead = reader.ReadDecimal();
    }
    public static void Read(BinaryReader reader, out char toRead)
    {
        // ReadChar decodes one character with the reader's encoding, so it can consume more than
        // one byte.
        toRead = reader.ReadChar();
    }
    public static void Read(BinaryReader reader, out bool toRead)
    {
        // Takes one byte, and any nonzero byte reads as true.
        toRead = reader.ReadBoolean();
    }
    //byte
    public static void Read(BinaryReader reader, out byte[] toRead, int length)
    {
        // ReadBytes returns a shorter array, rather than throwing, when the stream ends early, so
        // toRead.Length can come out below length.
        toRead = reader.ReadBytes(length);
    }

    //char
    public static void Read(BinaryReader reader, out char[] toRead, int length)
    {
        // Like ReadBytes, ReadChars returns fewer characters if the stream runs out.
        toRead = reader.ReadChars(length);
    }

    //string
    public static void Read(BinaryReader reader, out string toRead)
    {
        // ReadString expects the 7-bit encoded length prefix that BinaryWriter.Write(string) puts
        // before the characters.
        toRead = reader.ReadString();
    }

    //arrays

    public static bool Read(BinaryReader reader, ref int[] toRead)
    {
        // The count comes from the array the caller already holds, not from the stream; for
        // example, a 277-element tasksDone reads 277 ints, or 1108 bytes. A null array reads
        // nothing, returns false and leaves the stream position unchanged.
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadInt32();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref uint[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadUInt32();
        }
        return true;
    }    
    public static bool Read(BinaryReader reader, ref long[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadInt64();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref ulong[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadUInt64();
        }
        return true;
    }    
    public static bool Read(BinaryReader reader, ref short[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadInt16();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref ushort[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadUInt16();
        }
        return true;
    } 
    public static bool Read(BinaryReader reader, ref float[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadSingle();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref double[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadDouble();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref decimal[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            toRead[i] = reader.ReadDecimal();
        }
        return true;
    }
    public static bool Read(BinaryReader reader, ref string[] toRead)
    {
        if (toRead == null) return false;
        for (int i = 0; i < toRead.Length; i++)
        {
            // Each string carries its own length prefix, so, unlike the numeric arrays, the number
            // of bytes consumed varies per element.
            toRead[i] = reader.ReadString();
        }
        return true;
    }

    #endregion PRIMITIVES


    #region GENERIC

    // Vectors
    [System.Obsolete("Pass it with ref: a copy loses what is read.", true)]
    public static void Read(BinaryReader reader, UnityEngine.Vector2 toRead)
    {
        // The Obsolete attribute is set as an error, so a call that passes a Vector2 without ref
        // fails to compile; assignments here would reach only the local copy.
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
    }
    public static void Read(BinaryReader reader, ref UnityEngine.Vector2 toRead)
    {
        // Reads x then y, 8 bytes in all, straight into the caller's vector.
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
    }
    [System.Obsolete("Pass it with ref: a copy loses what is read.", true)]
    public static void Read(BinaryReader reader, UnityEngine.Vector3 toRead)
    {
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
        toRead.z = reader.ReadSingle();
    }
    public static void Read(BinaryReader reader, ref UnityEngine.Vector3 toRead)
    {
        // Reads x, y and then z, 12 bytes; the writer must use the same order.
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
        toRead.z = reader.ReadSingle();
    }
    [System.Obsolete("Pass it with ref: a copy loses what is read.", true)]
    public static void Read(BinaryReader reader, UnityEngine.Vector4 toRead)
    {
        toRead.w = reader.ReadSingle();
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
        toRead.z = reader.ReadSingle();
    }
    public static void Read(BinaryReader reader, ref UnityEngine.Vector4 toRead)
    {
        // Reads w before x, y and z, 16 bytes in all, so the matching writer must also put w
        // first.
        toRead.w = reader.ReadSingle();
        toRead.x = reader.ReadSingle();
        toRead.y = reader.ReadSingle();
        toRead.z = reader.ReadSingle();
    }
    /// <summary>
    /// A by-value struct would fill a copy and lose the read data to the caller, so a call without
    /// ref does not compile, as for the vectors above. The ref overload keeps it.
    /// </summary>
    [System.Obsolete("Pass it with ref: a copy loses what is read.", true)]
    public static void ReadStruct<T>(BinaryReader reader, T toRead) where T : struct, ILoadTool
    {
        toRead.Read(reader);
    }
    public static void ReadStruct<T>(BinaryReader reader, ref T toRead) where T : struct, ILoadTool
    {
        // The ref lets toRead.Read work on the caller's struct itself, which is how
        // DataManager.m_data gets filled rather than a copy of it.
        toRead.Read(reader);
    }
    public static void ReadClass<T>(BinaryReader reader, ref T toRead) where T : class, ILoadTool, new ()
    {
        // A null reference gets a new T from its parameterless constructor before reading. An
        // existing object is refilled in place and keeps any field its Read does not touch.
        if (toRead == null) toRead = new T();
        toRead.Read(reader);
    }

    public static bool Read(BinaryReader reader, ref bool[] toRead, int length)
    {
        // A zero length sets the reference to null and reads nothing. A negative length fails at
        // the allocation below with an OverflowException.
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new bool[length];

        // An array that already has the right length is reused and overwritten element by element;
        // for example, a 4-element array with length 4 stays the same object, while length 6
        // replaces it with a new 6-element array.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadBoolean();

        return true;
    }
    public static bool Read(BinaryReader reader, ref short[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new short[length];

        // Two bytes per short, so a length of 10 consumes 20 bytes.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadInt16();

        return true;
    }
    public static bool Read(BinaryReader reader, ref int[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new int[length];

        // Four bytes per int, so a length of 44 consumes 176 bytes.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadInt32();

        return true;
    }
    public static bool Read(BinaryReader reader, ref long[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new long[length];

        // Eight bytes per long.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadInt64();

        return true;
    }
    public static bool Read(BinaryReader reader, ref ushort[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new ushort[length];

        // Two bytes per ushort.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadUInt16();

        return true;
    }
    public static bool Read(BinaryReader reader, ref uint[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new uint[length];

        // Four bytes per uint, so a length of 51 consumes 204 bytes.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadUInt32();

        return true;
    }
    public static bool Read(BinaryReader reader, ref ulong[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new ulong[length];

        // Eight bytes per ulong.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadUInt64();

        return true;
    }
    public static bool Read(BinaryReader reader, ref float[] toRead, int length)
    {
        // Same rule as the other overloads: a zero length yields null and false, and reads no
        // bytes.
        if (length == 0){
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new float[length];

        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadSingle();

        return true;
    }
    public static bool Read(BinaryReader reader, ref decimal[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new decimal[length];

        // Sixteen bytes per decimal, so this overload uses up the stream fastest.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadDecimal();

        return true;
    }
    public static bool Read(BinaryReader reader, ref double[] toRead, int length)
    {
        if (length == 0)
        {
            toRead = null;
            return false;
        }

        // if the array is invalid or if it's the wrong size, destroy it and start over
        if (toRead == null || toRead.Length != length)
            toRead = new double[length];

        // Eight bytes per double. If the stream ends partway, the elements already read stay in
        // the array when EndOfStreamException is thrown.
        for (int i = 0; i < length; ++i)
            toRead[i] = reader.ReadDouble();

        return true;
    }

    #endregion GENERIC
}
