/*
 * Implements an XTEA-style 64-bit block cipher with a 128-bit key held as four big-endian words in
 * k. The binary methods prefix a 4-byte length and pad to whole 8-byte blocks, so DecryptBinary
 * can cut the exact plaintext back out. The string methods zero-pad instead, and DecryptString
 * strips trailing zero bytes. Keys from random bytes, four uints, a uint array, bytes or a UTF-8
 * string are each normalised to exactly four words. Base64 wrappers convert the buffers to and
 * from text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public sealed class XTea
{
	// default uses 128 bit key
	private uint[] k;
	
	public XTea()
	{
		// random a key
		SetKey();
	}
	
	public XTea(uint[] key)
	{
		SetKey(key);
	}
	
	public XTea(string key)
	{
		SetKey(key);
	}
	
	public XTea(uint key1, uint key2, uint key3, uint key4)
	{
		SetKey(key1, key2, key3, key4);
	}
	
	public uint[] Key
	{
		get { return k; }
	}
	
	public byte[] KeyInArray
	{
		get
		{
			byte[] key = new byte[16];
			ToBytes(k[0], key, 0);
			ToBytes(k[1], key, 4);
			ToBytes(k[2], key, 8);
			ToBytes(k[3], key, 12);
			return key;
		}
	}
	
	public void SetKey()
	{
		byte[] randomKey = new byte[16];
		RandomNumberGenerator rng = RandomNumberGenerator.Create();
		rng.GetBytes(randomKey);
		SetKey(randomKey);
	}
	
	public void SetKey(uint key1, uint key2, uint key3, uint key4)
	{
		k = new uint[4];
		k[0] = key1;
		k[1] = key2;
		k[2] = key3;
		k[3] = key4;
	}
	
	public void SetKey(uint[] key)
	{
		// Exactly four words are kept: extra entries are ignored and missing ones become 0, so {1,
		// 2} yields {1, 2, 0, 0}.
		int kl = key.Length;
		int n = 4;// Size of Key 128-bit/uint
		k = new uint[n];
		for (int i = 0; i < n; ++i)
		{
			if (i < kl)
				k[i] = key[i];
			else
				k[i] = 0;
		}
	}
	
	public void SetKey(byte[] key)
	{
		int kl = key.Length;
		int n = 16;// Size of Key 128-bit/byte
		byte[] pkey = null;
		// Longer keys are used as they are, but only their first 16 bytes are read. Shorter ones
		// are zero-padded to 16 and then packed big-endian, so bytes 01 02 03 04 become k[0] =
		// 0x01020304.
		if (kl >= 16)
		{
			pkey = key;
		}
		else
		{
			pkey = new byte[n];
			for (int i = 0; i < n; ++i)
			{
				if (i < kl)
					pkey[i] = key[i];
				else
					pkey[i] = 0;
			}
		}
		k = new uint[4];
		for (int i = 0, j = 0; i < 4; ++i, j += 4)
		{
			k[i] = ToUInt32(pkey, j);
		}
	}
	
	public void SetKey(string key)
	{
		byte[] k = Encoding.UTF8.GetBytes(key);
		SetKey(k);
	}
	
	// encrypt algorithm
	private bool _Encrypt(byte[] buffer, Int32 offset, Int32 length)
	{
		if (length != length / 8 * 8)//8 byte per turn
			return false;
		
		uint Op = 0x9E3779B9u;
		for (Int32 n = 0; n < length; n += 8)
		{
			uint Sum = 0;
			uint v0 = ToUInt32(buffer, offset + n);
			uint v1 = ToUInt32(buffer, offset + n + 4);
			// Each block gets 32 cycles. Sum advances between the two half-updates, and the key
			// word is picked by Sum's low two bits for v0 and by bits 11 and 12 for v1.
			for (Int32 i = 0; i < 32; ++i)
			{
				v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (Sum + k[Sum & 3]);
				Sum += Op;
				v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (Sum + k[(Sum >> 11) & 3]);
			}
			ToBytes(v0, buffer, offset + n);
			ToBytes(v1, buffer, offset + n + 4);
		}
		return true;
	}
	
	public byte[] EncryptBinary(byte[] clear, Int32 offset, Int32 length)
	{
		Int32 len = (length + 8) / 8 * 8 + 4; // 8 bytes per turn, at least 1 turn, and extral 4bytes at beginning to record length
		// For length 5: (5 + 8) / 8 * 8 + 4 = 12, one block after the prefix. A multiple of 8 such
		// as 8 gets a whole padding block: 16 + 4 = 20.
		byte[] buf = new byte[len];
		
		// copy length
		ToBytes((uint)length, buf, 0);
		
		// copy buffer
		Buffer.BlockCopy(clear, offset, buf, 4, length);
		
		// encrypt
		if (_Encrypt(buf, 4, len - 4))
		{
			return buf;
		}
		return null;
	}
	
	public byte[] EncryptBinary(byte[] clear)
	{
		return EncryptBinary(clear, 0, clear.Length);
	}
	
	public string EncryptBinaryWithBase64(byte[] clear)
	{
		return Convert.ToBase64String(EncryptBinary(clear));
	}
	
	public byte[] EncryptString(string clear)
	{
		byte[] bsrc = Encoding.UTF8.GetBytes(clear);
		
		// The rest is zero-filled. A 7-byte string gets 8 bytes and an 8-byte string gets 16, so
		// at least one zero byte always follows the text.
		Int32 len = (bsrc.Length + 8) / 8 * 8; // at least 1 turn
		byte[] buf = new byte[len];
		
		// copy buffer
		Buffer.BlockCopy(bsrc, 0, buf, 0, bsrc.Length);
		
		// encrypt
		if (_Encrypt(buf, 0, len))
		{
			return buf;
		}
		return null;
	}
	
	public string EncryptStringWithBase64(string clear)
	{
		return Convert.ToBase64String(EncryptString(clear));
	}
	
	// decrypt algorithm
	private bool _Decrypt(byte[] buffer, Int32 offset, Int32 length)
	{
		if (length != length / 8 * 8)//8 byte per turn
			return false;
		
		uint Op = 0x9E3779B9u; // delta = 1.618... * 2^32;
		for (Int32 n = 0; n < length; n += 8)
		{
			// Starts from the Sum value that encryption ends with (Op * 32, wrapping in uint) and
			// runs the cycles backwards, undoing v1 before v0 in each.
			uint Sum = Op * 32; // Scale = 32
			uint v0 = ToUInt32(buffer, offset + n);
			uint v1 = ToUInt32(buffer, offset + n + 4);
			for (Int32 i = 0; i < 32; ++i)
			{
				v1 -= (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (Sum + k[(Sum >> 11) & 3]);
				Sum -= Op;
				v0 -= (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (Sum + k[Sum & 3]);
			}
			ToBytes(v0, buffer, offset + n);
			ToBytes(v1, buffer, offset + n + 4);
		}
		return true;
	}
	
	public byte[] DecryptBinary(byte[] buffer, Int32 offset, Int32 length)
	{
		if (length < 12) // 4 for length , 1 turn at least => 4 + 8
			return null;
		
		// A stored length with the top bit set becomes negative here. That value, like one longer
		// than the data, makes the method return null.
		Int32 olen = (Int32)ToUInt32(buffer, offset); // restore data length at beginning bytes 4 bytes
		if (olen < 0 || olen > length - 4)
			return null;
		if (_Decrypt(buffer, offset + 4, length - 4))
		{
			byte[] clear = new byte[olen];
			Buffer.BlockCopy(buffer, offset + 4, clear, 0, olen);
			return clear;
		}
		return null;
	}
	
	public byte[] DecryptBinary(byte[] buffer)
	{
		return DecryptBinary(buffer, 0, buffer.Length);
	}
	
	public byte[] DecryptBinaryWithBase64(string base64)
	{
		return DecryptBinary(Convert.FromBase64String(base64));
	}
	
	public string DecryptString(byte[] buffer, Int32 offset, Int32 length)
	{
		if (_Decrypt(buffer, offset, length))
		{
			// Trailing zero bytes are dropped as padding, so a plaintext ending in zero bytes
			// comes back shorter, and an all-zero result returns null.
			for (Int32 i = length - 1; i >= 0; --i)
			{
				if (buffer[offset + i] == 0)
					continue;
				return Encoding.UTF8.GetString(buffer, offset, i + 1);
			}
		}
		return null;
	}
	
	public string DecryptString(byte[] buffer)
	{
		return DecryptString(buffer, 0, buffer.Length);
	}
	
	public string DecryptStringWithBase64(string base64)
	{
		return DecryptString(Convert.FromBase64String(base64));
	}
	
	// util functions
	private uint ToUInt32(byte[] bytes, Int32 offset)
	{
		uint n = 0;
		n += (((uint)bytes[offset++]) << 24);
		n += (((uint)bytes[offset++]) << 16);
		n += (((uint)bytes[offset++]) << 8);
		n += ((uint)bytes[offset++]);
		return n;
	}
	
	private void ToBytes(uint n, byte[] bytes, Int32 offset)
	{
		bytes[offset++] = (byte)(n >> 24);
		bytes[offset++] = (byte)(n >> 16);
		bytes[offset++] = (byte)(n >> 8);
		bytes[offset] = (byte)(n & 0xFF);
	}
	
	/// <summary>
	/// Packs the first four chars big-endian, one char code per byte position.
	/// </summary>
	private uint ToUInt32(string s)
	{
		uint n = (uint)s[0] << 24;
		n += (uint)s[1] << 16;
		n += (uint)s[2] << 8;
		n += s[3];
		return n;
	}
	
	/// <summary>
	/// Splits a word into four chars, most significant byte first, each holding 8 bits.
	/// </summary>
	private string ToString(uint n)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append((char)((n >> 24) & 0xFF));
		sb.Append((char)((n >> 16) & 0xFF));
		sb.Append((char)((n >> 8) & 0xFF));
		sb.Append((char)((n) & 0xFF));
		return sb.ToString();
	}
}
