/*
 * Builds outgoing packets in the 16-byte header layout that PacketBuffer.Read parses: an int
 * protocol, a short value, a fixed short, the compressed length and the original length, followed
 * by the LZ4-compressed body. Heartbeat and latency packets have no body and are built once.
 */
using System;
using System.Collections.Generic;
using eNetData;
using LZ4;

public class PacketToBytes
{
	public static int HeaderSize = 16;

	private static byte[] _HeartBeatPack;

	private static byte[] _LatencyPack;

	public static byte[] Make(eTcpProtocol ID, byte[] bodyData)
	{
		return Make((int)ID, bodyData);
	}

	private static byte[] Make(int protocol, byte[] bodyData, short internal_value = 1)
	{
		List<byte> list = new List<byte>();
		list.AddRange(BitConverter.GetBytes(protocol));
		list.AddRange(BitConverter.GetBytes(internal_value));
		list.AddRange(BitConverter.GetBytes((short)16328));
		// A null body writes two zero lengths, so the packet is exactly the 16-byte header.
		if (bodyData != null)
		{
			byte[] array = LZ4Codec.Encode(bodyData, 0, bodyData.Length);
			list.AddRange(BitConverter.GetBytes(array.Length));
			list.AddRange(BitConverter.GetBytes(bodyData.Length));
			list.AddRange(array);
		}
		else
		{
			list.AddRange(BitConverter.GetBytes(0));
			list.AddRange(BitConverter.GetBytes(0));
		}
		return list.ToArray();
	}

	public static byte[] HeartBeatPack
	{
		get
		{
			// Every caller gets this same cached array, so writing into it changes every later
			// heartbeat packet.
			if (_HeartBeatPack == null)
			{
				_HeartBeatPack = Make(102, null, 255);
			}
			return _HeartBeatPack;
		}
	}

	public static byte[] LatencyPack
	{
		get
		{
			if (_LatencyPack == null)
			{
				_LatencyPack = Make(103, null, 255);
			}
			return _LatencyPack;
		}
	}
}
