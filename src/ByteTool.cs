/*
 * Packs and reads little-endian payloads in two styles. The Push and Pull methods write or read at
 * an offset and return the next offset, so calls chain. CombinData and SplitData walk a format
 * string, one value per letter. Length-prefixed blocks use one layout on both sides, AddBlock for
 * writing and PullBytesFromByteArr for reading. So anything packed with 's' or 'b' reads back with
 * either letter. SplitData moves the caller's pos, so one message can be read in several calls.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 字节打包工具: packs and reads the payloads of the logic/socket server (RemoteCommunicationMar).
/// Numbers are little-endian. Format letters: i = int32, 4 = uint32, 8 = uint64,
/// s = string (int32 byte length, then UTF-8), b = bytes (int32 length, then the bytes).
/// </summary>
public static class ByteTool
{
    /// <summary>
    /// 写入一个int32, 返回新的位置
    /// </summary>
    public static int PushInt32ToByteArr(byte[] buf, int offset, int value)
    {
        // AsSpan(offset, 4) throws ArgumentOutOfRangeException if fewer than 4 bytes remain.
        // Example: offset 0 and value 1 write 01 00 00 00 and return 4.
        BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(offset, 4), value);
        return offset + 4;
    }

    /// <summary>
    /// 写入长度(int32)和len个字节, 返回新的位置
    /// </summary>
    public static int PushBytesToByteArr(byte[] buf, int offset, byte[] src, int len)
    {
        // The prefix is len, not src.Length, so only the first len bytes go out. buf needs 4 + len
        // bytes free from offset.
        offset = PushInt32ToByteArr(buf, offset, len);
        Buffer.BlockCopy(src, 0, buf, offset, len);
        return offset + len;
    }

    /// <summary>
    /// 读出一个int32, 返回新的位置
    /// </summary>
    public static int PullInt32FromByteArr(byte[] buf, int offset, out int value)
    {
        value = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(offset, 4));
        return offset + 4;
    }

    /// <summary>
    /// 读出长度(int32)和那么多字节, 返回新的位置
    /// </summary>
    public static int PullBytesFromByteArr(byte[] buf, int offset, out byte[] value)
    {
        int len;
        offset = PullInt32FromByteArr(buf, offset, out len);
        // The length is checked before allocating. With a 10-byte buf and the offset at 4 after
        // the prefix, len 7 exceeds the 6 bytes left, so it throws, and a negative len throws too.
        if (len < 0 || len > buf.Length - offset)
        {
            throw new ArgumentException("a byte block of length " + len + " at " + offset + " runs past the data (" + buf.Length + " bytes)");
        }
        value = new byte[len];
        Buffer.BlockCopy(buf, offset, value, 0, len);
        return offset + len;
    }

    /// <summary>
    /// 按格式打包: one argument per format letter (an enum packs as its int32 value)
    /// </summary>
    public static byte[] CombinData(string fmt, params object[] args)
    {
        // The count check runs first, so a mismatch throws before anything is packed.
        if (args.Length != fmt.Length)
        {
            throw new ArgumentException("format \"" + fmt + "\" takes " + fmt.Length + " values, not " + args.Length);
        }
        List<byte> data = new List<byte>();
        // One scratch buffer serves every number; 'i' and '4' copy only its first 4 bytes through
        // the ArraySegment.
        byte[] word = new byte[8];
        for (int i = 0; i < fmt.Length; i++)
        {
            switch (fmt[i])
            {
                case 'i':
                    // Convert.ToInt32 takes boxed enums and other numeric types, and throws
                    // OverflowException for values out of int range.
                    BinaryPrimitives.WriteInt32LittleEndian(word, Convert.ToInt32(args[i]));
                    data.AddRange(new ArraySegment<byte>(word, 0, 4));
                    break;
                case '4':
                    BinaryPrimitives.WriteUInt32LittleEndian(word, Convert.ToUInt32(args[i]));
                    data.AddRange(new ArraySegment<byte>(word, 0, 4));
                    break;
                case '8':
                    BinaryPrimitives.WriteUInt64LittleEndian(word, Convert.ToUInt64(args[i]));
                    // A uint64 fills all 8 scratch bytes, so the whole buffer is added.
                    data.AddRange(word);
                    break;
                case 's':
                    // The prefix counts UTF-8 bytes, not chars: "é" gives prefix 2. A null string
                    // throws ArgumentNullException.
                    AddBlock(data, Encoding.UTF8.GetBytes((string)args[i]));
                    break;
                case 'b':
                    AddBlock(data, (byte[])args[i]);
                    break;
                default:
                    throw new ArgumentException("unknown format letter '" + fmt[i] + "' in \"" + fmt + "\"");
            }
        }
        // Example: CombinData("is", 1, "ab") gives 01 00 00 00 02 00 00 00 61 62, 10 bytes.
        return data.ToArray();
    }

    /// <summary>
    /// 按格式读出, 从pos开始, pos移到读完的位置: i → int, 4 → uint, 8 → ulong, s → string, b → byte[]
    /// </summary>
    public static List<object> SplitData(ref int pos, string fmt, byte[] data)
    {
        // Boxed values come back in format order; callers cast them to int, uint, ulong, string or
        // byte[] per letter.
        List<object> values = new List<object>();
        for (int i = 0; i < fmt.Length; i++)
        {
            switch (fmt[i])
            {
                case 'i':
                    // pos is by ref and moves after each field, so if a later field throws, pos is
                    // left after the fields already read.
                    values.Add(BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(pos, 4)));
                    pos += 4;
                    break;
                case '4':
                    values.Add(BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(pos, 4)));
                    pos += 4;
                    break;
                case '8':
                    values.Add(BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(pos, 8)));
                    pos += 8;
                    break;
                case 's':
                    byte[] text;
                    // The length prefix is bounds-checked here, so a corrupt length throws
                    // ArgumentException instead of reading past the end.
                    pos = PullBytesFromByteArr(data, pos, out text);
                    values.Add(Encoding.UTF8.GetString(text));
                    break;
                case 'b':
                    byte[] block;
                    pos = PullBytesFromByteArr(data, pos, out block);
                    values.Add(block);
                    break;
                default:
                    throw new ArgumentException("unknown format letter '" + fmt[i] + "' in \"" + fmt + "\"");
            }
        }
        return values;
    }

    /// <summary>
    /// 打印字节(十进制)
    /// </summary>
    public static void PrintBytesValueD(byte[] data)
    {
        // string.Join over the bytes prints each as a decimal number, e.g. "3 bytes: 1 0 255".
        Debug.Log(data.Length + " bytes: " + string.Join(" ", data));
    }

    private static void AddBlock(List<byte> data, byte[] block)
    {
        byte[] len = new byte[4];
        // Same prefix layout that PullBytesFromByteArr reads.
        BinaryPrimitives.WriteInt32LittleEndian(len, block.Length);
        data.AddRange(len);
        data.AddRange(block);
    }
}
