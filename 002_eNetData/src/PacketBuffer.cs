/*
 * Rebuilds whole packets from received bytes. WriteBuffer appends at WritePos and shifts the
 * unread bytes to the front when the buffer is nearly full. Read parses one 16-byte header and its
 * LZ4 body at ReadPos, and returns null until the whole packet is present. Init must run first to
 * allocate the buffer.
 */
using System;
using eNetData;
using LZ4;

public class PacketBuffer
{
	private byte[] PackBuffer;

	private int ReadPos;

	private int WritePos;

	private int MaxSize;

	public void Init(int maxSize)
	{
		MaxSize = maxSize;
		PackBuffer = new byte[maxSize];
	}

	public void WriteBuffer(byte[] data, int size, int offset)
	{
		Buffer.BlockCopy(data, offset, PackBuffer, WritePos, size);
		WritePos += size;
		// Once fewer than 8196 bytes of headroom remain, the unread bytes move to offset 0. For
		// example, with MaxSize 65536, WritePos 60000 and ReadPos 59000, the result is WritePos
		// 1000 and ReadPos 0.
		if (WritePos + 8196 > MaxSize)
		{
			int unread = WritePos - ReadPos;
			byte[] scratch = new byte[PackBuffer.Length];
			Buffer.BlockCopy(PackBuffer, ReadPos, scratch, 0, unread);
			Buffer.BlockCopy(scratch, 0, PackBuffer, 0, unread);
			WritePos = unread;
			ReadPos = 0;
		}
	}

	public PackData Read()
	{
		if (WritePos <= 0 || WritePos < PacketToBytes.HeaderSize)
		{
			return null;
		}
		if (WritePos == ReadPos)
		{
			return null;
		}
		int bodySize = BitConverter.ToInt32(PackBuffer, ReadPos + 8);
		if (bodySize < 0)
		{
			return null;
		}
		// The long casts keep the sum from overflowing. While fewer than HeaderSize + bodySize
		// bytes are unread this returns null without moving ReadPos, so the same bytes are checked
		// again on the next call.
		if ((long)(WritePos - ReadPos) < (long)PacketToBytes.HeaderSize + bodySize)
		{
			return null;
		}
		int protocol = BitConverter.ToInt32(PackBuffer, ReadPos);
		PackData packData = new PackData();
		packData.Value1 = BitConverter.ToInt16(PackBuffer, ReadPos + 4);
		packData.Protocol = protocol;
		int packetSize = bodySize + PacketToBytes.HeaderSize;
		if (bodySize > 0)
		{
			int decodedSize = BitConverter.ToInt32(PackBuffer, ReadPos + 12);
			// Limits the decoded length to 255 times the compressed length, for example at most
			// 2550 for a 10-byte body.
			if (decodedSize < 0 || (long)decodedSize > (long)bodySize * 255L)
			{
				return null;
			}
			byte[] compressedBody = new byte[bodySize];
			Buffer.BlockCopy(PackBuffer, ReadPos + PacketToBytes.HeaderSize, compressedBody, 0, bodySize);
			packData.BodyData = LZ4Codec.Decode(compressedBody, 0, compressedBody.Length, decodedSize);
		}
		ReadPos += packetSize;
		return packData;
	}

	public void InitPos()
	{
		if (WritePos == ReadPos)
		{
			WritePos = 0;
			ReadPos = 0;
		}
	}

	public void Reset()
	{
		for (int i = 0; i < MaxSize; i++)
		{
			Buffer.SetByte(PackBuffer, i, 0);
		}
		WritePos = 0;
		ReadPos = 0;
	}
}
