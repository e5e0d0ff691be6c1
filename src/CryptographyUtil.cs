using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class CryptographyUtil
{
    public CryptographyUtil()
    {
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes of the input as 32 lowercase hex characters.
    /// </summary>
    public static string GetMD5(string intput)
    {
        using (MD5 md5Hash = MD5.Create())
        {
            //  원하는 텍스트를 MD5로 변환하여 string 타입의 변수에 저장함.
            string hash = GenerateHash(md5Hash, intput);
            return hash;
        }
    }

    private static string GenerateHash(MD5 md5Hash, string input)
    {
        // 파라메터로 전달된 String 값을 Byte 배열로 변화합니다.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        // 바이스 배열을 String 형식으로 다시 변경합니다.
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" pads each byte to two lowercase digits, e.g. 10 becomes "0a", which keeps the
            // output at a fixed length.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // 반환값
        return sBuilder.ToString();
    }
}
