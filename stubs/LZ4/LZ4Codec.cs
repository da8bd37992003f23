// Stand-in for the lz4net library's LZ4Codec: raw LZ4 blocks, handed on to K4os.Compression.LZ4.
using System;

namespace LZ4
{
	public static class LZ4Codec
	{
		public static byte[] Encode(byte[] input, int inputOffset, int inputLength)
		{
			byte[] buffer = new byte[K4os.Compression.LZ4.LZ4Codec.MaximumOutputSize(inputLength)];
			int length = K4os.Compression.LZ4.LZ4Codec.Encode(input, inputOffset, inputLength, buffer, 0, buffer.Length);
			byte[] result = new byte[length];
			Buffer.BlockCopy(buffer, 0, result, 0, length);
			return result;
		}

		/// <summary>The block must expand to exactly outputLength bytes.</summary>
		public static byte[] Decode(byte[] input, int inputOffset, int inputLength, int outputLength)
		{
			byte[] result = new byte[outputLength];
			int length = K4os.Compression.LZ4.LZ4Codec.Decode(input, inputOffset, inputLength, result, 0, outputLength);
			if (length != outputLength)
			{
				throw new ArgumentException("LZ4 block is corrupted, or invalid length has been given.");
			}
			return result;
		}
	}
}
