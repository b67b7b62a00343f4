using System;
using System.Collections;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Class that holds static methods for encrypting and decrypting save data.
/// </summary>
public class EncryptionLib
{
    //The first secret key used to encrypt save files.
    private static readonly string APP_KEY = "APP_KEY_PLACEHOLDER";
    //This is a random string that is used to help encrypt save files.
    private static readonly string RANDOM_KEY = "RANDOM_KEY_PLACEHOLDER";

    /// <summary>
    /// Returns the new message after one round of Feistel encoding and encryption.
    /// </summary>
    /// <param name="msg">The msg.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    private static BitArray RoundFunction(BitArray msg, BitArray key)
    {
        //not operation of the key
        BitArray notKey = (BitArray)key.Clone();
        // BitArray.Not and Xor change the instance they are called on and return it, so the key is
        // cloned first to keep the caller's key intact.
        notKey = notKey.Not();

        // Works out to msg XOR key XOR NOT key, which equals NOT msg. The round output therefore
        // does not depend on the key.
        return EncryptionLib.XOR(notKey, EncryptionLib.XOR(key, msg));

        
    }

    /// <summary>
    /// Returns the decoded message for one round. For decoding.
    /// </summary>
    /// <param name="encoded">The encoded.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    private static BitArray InverseRoundFunction(BitArray encoded, BitArray key)
    {
        //not operation of the key
        BitArray notKey = (BitArray)key.Clone();
        notKey = notKey.Not();//not operator
        BitArray msgXnot = EncryptionLib.XOR(encoded, notKey);
        return EncryptionLib.XOR(msgXnot, key);
    }

    /// <summary>
    /// A XOR operation that works for both encoding and and encryption.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <returns>a XOR b</returns>
    private static BitArray XOR(BitArray a, BitArray b)
    {
        // Xor changes a in place and returns it, so the first argument is altered. The lengths
        // must match or Xor throws.
        return a.Xor(b);
    }

    /// <summary>
    /// Expands a given key to the correct lenght by not operation.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="length">The length.</param>
    /// <returns>The expanded key.</returns>
    private static BitArray ExpandKey(BitArray key, int length)
    {
        // Extends the key to the requested length by repeatedly appending the complement of the
        // last block. Example: an 8-bit key k padded to 20 bits gives k, ~k, and the first 4 bits
        // of k.
        int originalLength = key.Count;
        BitArray notKey = (BitArray)key.Clone();
        while (length - key.Count >= originalLength)
        {
            // creates a 'not' of the key and appends it
            notKey.Not();
            key = Append(key, notKey);
        }

        // fills the remaining n bits of required length
        // by not bits
        BitArray temp = new BitArray(length - key.Count);
        for (int i = 0; i < temp.Count; i++)
            temp.Set(i, notKey.Get(i));

        // combines the final array
        return Append(key, temp);
    }

    /// <summary>
    /// Performs the Feistel operation. One half is subtituted and the other half is permuted via XOR.
    /// </summary>
    /// <param name="leftComp">The left comp.</param>
    /// <param name="rightComp">The right comp.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    private static BitArray Feistel(BitArray leftComp, BitArray rightComp, BitArray key)
    {
        // Perform the round function 16 times.
        for (int i = 0; i < 16; i++)
        {
            BitArray block = (BitArray)rightComp.Clone();
            rightComp = EncryptionLib.XOR(leftComp, EncryptionLib.RoundFunction(rightComp, key));
            leftComp = (BitArray)block.Clone();
        }
        return EncryptionLib.Append(leftComp, rightComp);
    }

    /// <summary>
    /// Performs the reverse Feistel operation. right is permuted and left is substituted via XOR.
    /// </summary>
    /// <param name="leftComp">The left comp.</param>
    /// <param name="rightComp">The right comp.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    private static BitArray ReverseFeistel(BitArray leftComp, BitArray rightComp, BitArray key)
    {
        // Perform the round function 16 times.
        for (int i = 0; i < 16; i++)
        {
            BitArray block = (BitArray)rightComp.Clone();
            rightComp = EncryptionLib.XOR(leftComp, EncryptionLib.RoundFunction(rightComp, key));
            leftComp = (BitArray)block.Clone();
        }
        return EncryptionLib.Append(leftComp, rightComp);
    }

    /// <summary>
    /// Pads an array of bits to the front of another array of bits.
    /// </summary>
    /// <param name="current">The current bit array.</param>
    /// <param name="before">The bits to prepend to it.</param>
    /// <returns>Array of bits with the given bits prepended.</returns>
    public static BitArray Prepend(BitArray current, BitArray before)
    {
        bool[] bits = new bool[current.Count + before.Count];
        before.CopyTo(bits, 0);
        current.CopyTo(bits, before.Count);
        return new BitArray(bits);
    }

    /// <summary>
    /// Appends an array of bits to the end of another array of bits.
    /// </summary>
    /// <param name="current">The current array of bits.</param>
    /// <param name="after">The bits to be appended.</param>
    /// <returns>Array of bits with the given bits appended.</returns>
    public static BitArray Append(BitArray current, BitArray after)
    {
        bool[] bits = new bool[current.Count + after.Count];
        current.CopyTo(bits, 0);
        after.CopyTo(bits, current.Count);
        return new BitArray(bits);
    }

    /// <summary>
    /// Converts a BitArray into an array of bytes.
    /// </summary>
    /// <param name="bits">The bits.</param>
    /// <returns>The byte array of the given bits.</returns>
    public static byte[] ToByteArray(BitArray bits)
    {

        // Rounds up to whole bytes, e.g. 20 bits give 3 bytes. Bits go low-order first within each
        // byte, matching the BitArray(byte[]) layout.
        int BYTE_NUM = bits.Count / 8;
        if (bits.Count % 8 != 0)
        {
            BYTE_NUM++;
        }

        byte[] byteArray = new byte[BYTE_NUM];

        int intIndex = 0;
        int bytIndex = 0;

        for (int i = 0; i < bits.Count; i++)
        {
            if (bits[i])
                byteArray[intIndex] |= (byte)(1 << bytIndex);

            bytIndex++;

            if (bytIndex == 8)
            {
                bytIndex = 0;
                intIndex++;
            }
        }
        return byteArray;
    }

    /// <summary>
    /// Encrypts the save data.
    /// </summary>
    /// <param name="byteArray">The byte array.</param>
    /// <returns>Encrypted save file data in the form of bytes.</returns>
    public static byte[] EncryptSaveData(byte[] byteArray)
    {
        // Null input returns null rather than throwing.
        if (byteArray == null)
        {
            return null;
        }

        // the first get the unique identifier of the device
        string uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        
        // Each character is weighted by 2^i and summed into a ulong. For strings of about 64
        // characters or more, the float power and the cast to ulong no longer hold exact values.
        ulong appKeyLong = 0, deviceKeyLong = 0, randomKeyLong = 0;

        // setup the keys
        for (int i = 0; i < APP_KEY.Length; i++)
        {
            appKeyLong += (ulong)APP_KEY[i] * (ulong)Mathf.Pow(2f,i);
        }


        // The conversion result is discarded. If the identifier parses as a number, deviceKeyLong
        // stays 0; only a non-numeric identifier goes into the key, so saves are tied to the
        // device.
        try
        {
            Convert.ToUInt64(uniqueIdentifier);
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            for (int i = 0; i < uniqueIdentifier.Length; i++)
                deviceKeyLong += (ulong)uniqueIdentifier[i] * (ulong)Mathf.Pow(2f, i);
        }

        for (int i = 0; i < RANDOM_KEY.Length; i++)
            randomKeyLong += (ulong)RANDOM_KEY[i] * (ulong)Mathf.Pow(2f, i);
        
        byte[] keyByteAPP = System.BitConverter.GetBytes(appKeyLong);
        byte[] keyByteDev = System.BitConverter.GetBytes(deviceKeyLong);
        byte[] keyByteRandom = System.BitConverter.GetBytes(randomKeyLong);

        BitArray msgBits = new BitArray(byteArray);
        // With an odd number of bits the middle bit is dropped, but msgBits is always a whole
        // number of bytes, so its count is even.
        int halfLength = (msgBits.Count / 2);

        BitArray keyAPP = EncryptionLib.ExpandKey(new BitArray(keyByteAPP), msgBits.Count);
        BitArray keyDEV = EncryptionLib.ExpandKey(new BitArray(keyByteDev), halfLength);
        BitArray keyRandom = EncryptionLib.ExpandKey(new BitArray(keyByteRandom), msgBits.Count);
        BitArray leftComp = new BitArray(halfLength);
        BitArray rightComp = new BitArray(halfLength);

        // initial permutation
        msgBits = EncryptionLib.XOR(msgBits, keyRandom);
        for (int i = 0; i < halfLength; i++)
        {
            leftComp.Set(i, msgBits.Get(i));
            rightComp.Set(i, msgBits.Get(halfLength + i));
        }

        // encrypt
        msgBits = EncryptionLib.XOR(keyAPP, EncryptionLib.Feistel(rightComp, leftComp, keyDEV));

        return ToByteArray(msgBits);

    }

    /// <summary>
    /// Decrypts the save data.
    /// </summary>
    /// <param name="byteArray">The byte array.</param>
    /// <returns>Decrypted save file data.</returns>
    public static byte[] DecryptSaveData(byte[] byteArray)
    {
        // Must compute the same keys as EncryptSaveData. Data encrypted on another device, or with
        // different key strings, will not decrypt.
        string uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        if (byteArray == null) return null;

        ulong appKeyLong = 0, deviceKeyLong = 0, randomKeyLong = 0;

        // setup the keys
        for (int i = 0; i < APP_KEY.Length; i++)
        {
            appKeyLong += (ulong)APP_KEY[i] * (ulong)Mathf.Pow(2f, i);
        }


        try
        {
            Convert.ToUInt64(uniqueIdentifier);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            for (int i = 0; i < uniqueIdentifier.Length; i++)
                deviceKeyLong += (ulong)uniqueIdentifier[i] * (ulong)Mathf.Pow(2f, i);
        }

        for (int i = 0; i < RANDOM_KEY.Length; i++)
            randomKeyLong += (ulong)RANDOM_KEY[i] * (ulong)Mathf.Pow(2f, i);

        byte[] keyByteAPP = System.BitConverter.GetBytes(appKeyLong);
        byte[] keyByteDev = System.BitConverter.GetBytes(deviceKeyLong);
        byte[] keyByteRandom = System.BitConverter.GetBytes(randomKeyLong);

        BitArray msgBits = new BitArray(byteArray);
        int halfLength = (msgBits.Count / 2);

        BitArray keyAPP = EncryptionLib.ExpandKey(new BitArray(keyByteAPP), msgBits.Count);
        BitArray keyDEV = EncryptionLib.ExpandKey(new BitArray(keyByteDev), halfLength);
        BitArray keyRandom = EncryptionLib.ExpandKey(new BitArray(keyByteRandom), msgBits.Count);
        BitArray leftComp = new BitArray(halfLength);
        BitArray rightComp = new BitArray(halfLength);

        msgBits = EncryptionLib.XOR(msgBits, keyAPP);
        for (int i = 0; i < halfLength; i++)
        {
            leftComp.Set(i, msgBits.Get(i));
            rightComp.Set(i, msgBits.Get(halfLength + i));
        }

        msgBits = EncryptionLib.XOR(keyRandom, EncryptionLib.ReverseFeistel(rightComp, leftComp, keyDEV));

        return ToByteArray(msgBits);
    }

    /// <summary>
    /// Pad a string of bits to the correct byte size.
    /// </summary>
    /// <param name="bitString">The bit string.</param>
    /// <param name="length">The length.</param>
    public static void PadBitString(ref string bitString, int length)
    {
        // Adds zeros on the left until the string reaches length, e.g. "101" to length 8 gives
        // "00000101". A string already long enough is left unchanged.
        while (bitString.Length < length)
        {
            bitString = "0" + bitString;
        }
    }

}
