using System;
using UnityEngine;
using System.Text;

/// <summary>
/// Response, Request 패킷구분을 위한 암호화가 필요한 바이너리에 XTea 발라 주기
/// </summary>
public class ProtocolUtil
{
    public static readonly string Password = "YOUR_PASSWORD_HERE";
    /// <summary>
    /// Key words are combined with a ticket hash, so both ends must use the same four values.
    /// </summary>
    private static readonly uint magic1 = 439041101, magic2 = 2538808424, magic3 = 2882382797, magic4 = 931599728;
    /// <summary>
    /// 서버와 공유하는 Key를 Get
    /// 1,2,3,4,중에 하나를 파라미터 값으로 입력할 것
    /// </summary>
    /// <param name="num"> 1,4 </param>
    public static uint  GetMagicKey(int num) {
        if (num == 1)
            return magic1;
        else if (num == 2)
            return magic2;
        else if (num == 3)
            return magic3;
        else if (num == 4)
            return magic4;
        return 0;
    }

    /// <summary>
    /// 바이너리 복호화
    /// </summary>
    /// <param name="ticketHash"></param>
    /// <param name="data"></param>
    public static byte[] DecryptBinary(int ticketHash, byte[] data)
    {
        // Each key word is ticketHash XOR a fixed value. A negative hash keeps its bits through
        // the uint cast in an unchecked context. Decryption must use the same hash that was used
        // to encrypt.
        XTea xtea = new XTea((uint)ticketHash ^ magic1, (uint)ticketHash ^ magic2, (uint)ticketHash ^ magic3, (uint)ticketHash ^ magic4);
        data = xtea.DecryptBinary(data);
        return data;
    }

    /// <summary>
    /// 바이너리 암호화
    /// </summary>
    /// <param name="ticketHash"></param>
    /// <param name="data"></param>
    public static byte[] EncryptBinary(int ticketHash, byte[] data)
    {
        XTea xtea = new XTea((uint)ticketHash ^ magic1, (uint)ticketHash ^ magic2, (uint)ticketHash ^ magic3, (uint)ticketHash ^ magic4);
        data = xtea.EncryptBinary(data);
        return data;
    }

    /// <summary>
    /// 스트링 복호화
    /// </summary>
    /// <param name="data"></param>
    public static string DecryptString(string data)
    {
        // Uses a fixed key not tied to any ticket. Input must be valid Base64, or
        // Convert.FromBase64String throws FormatException.
        XTea xtea = new XTea(122, 36, 23, 4);
        data = Encoding.UTF8.GetString(xtea.DecryptBinary(Convert.FromBase64String(data)));
        return data;
    }

    /// <summary>
    /// 스트링 암호화
    /// </summary>
    /// <param name="data"></param>
    public static string EncryptString(string data)
    {
        XTea xtea = new XTea(122, 36, 23, 4);
        // UTF-8 bytes are encrypted, then Base64-encoded so the result is plain ASCII text.
        data = Convert.ToBase64String(xtea.EncryptBinary(Encoding.UTF8.GetBytes(data)));
        return data;
    }

    /// <summary>
    /// 바이너리 복호화
    /// </summary>
    /// <param name="data"></param>
    public static byte[] DecryptBinary(byte[] data)
    {
        XTea xtea = new XTea(122, 36, 23, 4);
        data = xtea.DecryptBinary(data);
        return data;
    }

    /// <summary>
    /// 바이너리 암호화
    /// </summary>
    /// <param name="data"></param>
    public static byte[] EncryptBinary(byte[] data)
    {
        XTea xtea = new XTea(122, 36, 23, 4);
        data = xtea.EncryptBinary(data);
        return data;
    }

    /// <summary>
    /// GetServerTimeSecond = 서버시간의 초단위 Get
    /// </summary>
    public static uint GetServerTimeSecond()
    {
        // Whole seconds since 1970-01-01 from the device UTC clock, truncated. A uint holds this
        // until the year 2106.
        uint ServerTime = (uint)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
        return ServerTime;
    }

    /// <summary>
    /// GetServerTime = 서버시간을 Get
    /// </summary>
    public static System.DateTime GetServerTime()
    {
        System.DateTime ServerTime = System.DateTime.UtcNow;
        return ServerTime;
    }

    /// <summary>
    /// ConvertTimestamp = System.DateTime형의 ServerTime을 식별가능한 스트링형태로 변환
    /// </summary>
    public static string ConvertTimestamp(System.DateTime value)
    {
        // 24-hour format with no time zone; ConvertDateTime reads this format back.
        string TimeString = value.ToString("yyyy-MM-dd HH:mm:ss");
        return TimeString;
    }

    /// <summary>
    /// ConvertDateTime = ConvertTimestamp로 변환된 스트링형의 Time을 System.DateTime형태로 변환
    /// </summary>
    /// <param name="timeStamp">변환할 TimeStamp스트링</param>
    public static System.DateTime ConvertDateTime(string timeStamp)
    {
        // Parse uses the current culture and returns Kind Unspecified. Malformed input throws
        // FormatException.
        System.DateTime dt = System.DateTime.Parse(timeStamp);
        return dt;
    }
}
