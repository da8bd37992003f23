/*
 * Turns request objects or JSON text into an encrypted transport string, and turns such strings
 * back into objects. Pack serializes to UTF-8 and prepends a 12-byte header. Payloads of 1024
 * bytes or more are LZ4-compressed before the bytes go to CNLib.AES128.Encrypt. DecodingData
 * reverses these steps, and Unpack then deserializes the recovered JSON into the requested type.
 * ToArray and GetResult work on bare JSON with no header or encryption, and failures are logged
 * and reported as null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using JsonFx.Json;
using LZ4;

// 서버 <--> 클라이언트 간 서비스 데이타 포맷
// JSON 포맷의 스트림([Header][JSON]) 으로 데이터 패킹 및 Object 변환
public static class HttpData
{
    /// <summary>
    /// Shared counter behind GetSequence; because it is pre-incremented, the first call returns 1.
    /// </summary>
    static long SeqNum = 0;

    /// <summary>
    /// Matches what Pack writes: two 2-byte fields followed by two 4-byte lengths.
    /// </summary>
    static readonly int header_size = 12;


	public static string Pack(object obj)
	{
		string result = null;
		if (obj != null)
		{
			try
			{
				var packet = new List<byte>();
				var json = JsonWriter.Serialize(obj);
				var data = Encoding.UTF8.GetBytes(json);
				// Bytes 0-3 hold these two 16-bit fields; DecodingData skips them and reads only
				// offsets 4 and 8.
				packet.AddRange(BitConverter.GetBytes((Int16)1));
				packet.AddRange(BitConverter.GetBytes((UInt16)0));
				// At 1024 bytes or more the header carries the compressed length, then the
				// original length; e.g. 2000 JSON bytes that compress to 600 give 600, 2000 and a
				// 612-byte packet. Below that it carries the raw length and 0, which DecodingData
				// reads as uncompressed.
				if (data.Length >= 1024)
				{
					var cdata = LZ4Codec.Encode(data, 0, data.Length);
					packet.AddRange(BitConverter.GetBytes(cdata.Length));
					packet.AddRange(BitConverter.GetBytes(data.Length));
					packet.AddRange(cdata);
				}
				else
				{
					packet.AddRange(BitConverter.GetBytes(data.Length));
					packet.AddRange(BitConverter.GetBytes(0));
					packet.AddRange(data);
				}
				result = CNLib.AES128.Encrypt(packet.ToArray());
            }
            catch (Exception ex)
            {
                NSDebug.Log(ex.Message);
            }
        }
        return result;

    }

    /// <summary>
    /// Same layout as the object overload, but the text is sent as given without JSON
    /// serialization; null or empty input yields null.
    /// </summary>
    public static string Pack(string str_data)
    {
        string result = null;
        if (!string.IsNullOrEmpty(str_data))
        {
            try
            {
                var packet = new List<byte>();
                var data = Encoding.UTF8.GetBytes(str_data);
                packet.AddRange(BitConverter.GetBytes((Int16)1));
                packet.AddRange(BitConverter.GetBytes((UInt16)0));
                if (data.Length >= 1024)
                {
                    var cdata = LZ4Codec.Encode(data, 0, data.Length);
                    packet.AddRange(BitConverter.GetBytes(cdata.Length));
                    packet.AddRange(BitConverter.GetBytes(data.Length));
                    packet.AddRange(cdata);
                }
                else
                {
                    packet.AddRange(BitConverter.GetBytes(data.Length));
                    packet.AddRange(BitConverter.GetBytes(0));
                    packet.AddRange(data);
                }
                result = CNLib.AES128.Encrypt(packet.ToArray());
            }
            catch (Exception ex)
            {
                NSDebug.Log(ex.Message);
            }
        }
        return result;
    }

	static public string DecodingData(string data)
	{
		try
		{
			byte[] encData = CNLib.AES128.DecryptByte(data);
			if (encData == null || encData.Length <= 0)
			{
				UnityEngine.Debug.Log("Size Error [ 0 ]");
				return null;
			}

			int usize = BitConverter.ToInt32(encData, 4);// 데이터 크기
			int csize = BitConverter.ToInt32(encData, 8);// 원본 크기
			// Rejects packets whose stated payload length plus the 12 header bytes differs from
			// the decrypted size, e.g. 500 + 12 must equal 512.
			if (usize + header_size != encData.Length)
			{
				UnityEngine.Debug.Log("Size Error [ 1 ]");
				return null;
			}

			byte[] original = null;
			if (csize > 0)
			{
				// The original size tells LZ4 how large an output buffer to produce.
				original= LZ4Codec.Decode(encData, header_size, usize, csize);
			}				
			else
			{	
				original = new byte[usize];
				Buffer.BlockCopy(encData, header_size, original, 0, usize);
			}

			return Encoding.UTF8.GetString(original);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log(ex.Message);
		}
		return null;
	}


    /// <summary>
    /// Returns null when decryption, the size check or deserialization fails; the decoded JSON is
    /// logged before parsing.
    /// </summary>
    public static T Unpack<T>(string stream) where T : class
    {
        T result = null;
        try
        {
            string decData = DecodingData(stream);
            if (String.IsNullOrEmpty(decData))
            {
                return null;
            }
            NSDebug.DebugLog(decData);
            result = JsonReader.Deserialize<T>(decData);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Plain UTF-8 JSON with no header, compression or encryption; serialization errors yield null.
    /// </summary>
    static public byte[] ToArray(object obj)
    {
        if (obj != null)
        {
            try
            {
				return Encoding.UTF8.GetBytes(JsonWriter.Serialize(obj));
            }
            catch {
            }
        }
        return null;
    }

    /// <summary>
    /// Expects JSON that is already decoded, not the encrypted string that Pack makes.
    /// </summary>
    static public eNetData.Common.RES_BASE GetResult(string stream)
    {
        if (!string.IsNullOrEmpty(stream))
        {
            try
            {
                return JsonReader.Deserialize<eNetData.Common.RES_BASE>(stream);
            }
            catch { }

        }
        return null;
    }

    static public long GetSequence()
    {
        return ++SeqNum;
    }
}
