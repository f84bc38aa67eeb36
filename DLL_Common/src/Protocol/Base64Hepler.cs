using System;
using System.Text;

namespace DLL_Common.Protocol
{
    /// <summary>
    /// 메시지 JSON 본문을 전송할 때 감싸는 Base64 (UTF-8) 변환.
    /// </summary>
    public static class Base64Hepler
    {
        public static string Encoding(string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        public static string Decoding(string base64)
        {
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
