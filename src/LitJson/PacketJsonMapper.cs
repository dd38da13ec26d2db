using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using LitJson;

/// <summary>
/// The packet envelope the game puts around its JSON messages:
/// {"p":name,"z":compressed,"e":encrypted,"s":server status (replies only),"d":data}.
/// The data is the packet's JSON, gzip-compressed when asked, AES-encrypted with the session key
/// when one is given, and Base64 once either applies. The last request and reply are kept for
/// error reports.
/// </summary>
public static class PacketJsonMapper
{
	static string s_lastC2SMessage = string.Empty;
	static string s_lastC2SPacket = string.Empty;
	static string s_lastS2CMessage = string.Empty;
	static Action<int> s_serverCheck;

	extension(JsonMapper)
	{
		public static string ToJson(object obj, bool prettyPrint)
		{
			JsonWriter writer = new JsonWriter();
			writer.PrettyPrint = prettyPrint;
			JsonMapper.ToJson(obj, writer);
			return writer.ToString();
		}

		public static string ToPacketJson(object obj, string key, bool compress, bool track = true)
		{
			string json = JsonMapper.ToJson(obj);
			if (track)
			{
				s_lastC2SMessage = json;
				s_lastC2SPacket = obj.GetType().Name;
			}
			return Pack(obj.GetType().Name, json, key, compress, -1);
		}

		public static T ToPacketObject<T>(string message, string key, bool compress, bool check = true)
		{
			JsonData envelope = JsonMapper.ToObject(message);
			string data = (string)envelope["d"];
			if ((int)envelope["z"] != 0 || (int)envelope["e"] != 0)
			{
				byte[] bytes = Convert.FromBase64String(data);
				if ((int)envelope["e"] != 0)
					bytes = Aes(key, bytes, false);
				if ((int)envelope["z"] != 0)
					bytes = Zip(bytes, false);
				data = Encoding.UTF8.GetString(bytes);
			}
			T packet = JsonMapper.ToObject<T>(data);
			if (check)
			{
				s_lastS2CMessage = data;
				if (envelope.ContainsKey("s") && s_serverCheck != null)
					s_serverCheck((int)envelope["s"]);
			}
			return packet;
		}

		public static string GetLastestC2SMessage() { return s_lastC2SMessage; }
		public static string GetLastestS2CMessage() { return s_lastS2CMessage; }
		public static string GetLastestC2SPacket() { return s_lastC2SPacket; }
		public static void SetCallback_ServerCheck(Action<int> callback) { s_serverCheck = callback; }
	}

	/// <summary>
	/// Wraps a packet's JSON in the envelope; a server status of 0 or more is written with it.
	/// </summary>
	public static string Pack(string name, string json, string key, bool compress, int serverStatus)
	{
		bool encrypt = string.IsNullOrEmpty(key) == false;
		string data = json;
		if (compress || encrypt)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(json);
			if (compress)
				bytes = Zip(bytes, true);
			if (encrypt)
				bytes = Aes(key, bytes, true);
			data = Convert.ToBase64String(bytes);
		}
		JsonData envelope = new JsonData();
		envelope["p"] = name;
		envelope["z"] = compress ? 1 : 0;
		envelope["e"] = encrypt ? 1 : 0;
		if (serverStatus >= 0)
			envelope["s"] = serverStatus;
		envelope["d"] = data;
		return envelope.ToJson();
	}

	static byte[] Zip(byte[] bytes, bool compress)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (Stream gzip = compress ? new GZipStream(output, CompressionMode.Compress) : new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
			{
				if (compress)
					gzip.Write(bytes, 0, bytes.Length);
				else
					gzip.CopyTo(output);
			}
			return output.ToArray();
		}
	}

	/// <summary>
	/// AES-256-CBC with the SHA-256 of the session key; the random IV leads the encrypted bytes.
	/// </summary>
	internal static byte[] Aes(string key, byte[] bytes, bool encrypt)
	{
		using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
			if (encrypt)
			{
				aes.GenerateIV();
				byte[] sealedBytes = aes.EncryptCbc(bytes, aes.IV);
				byte[] result = new byte[16 + sealedBytes.Length];
				aes.IV.CopyTo(result, 0);
				sealedBytes.CopyTo(result, 16);
				return result;
			}
			return aes.DecryptCbc(bytes.AsSpan(16).ToArray(), bytes.AsSpan(0, 16).ToArray());
		}
	}
}
