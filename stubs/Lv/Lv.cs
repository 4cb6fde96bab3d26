// 替代（replacement）：作者自己的 Lv 库的 Crypt 和 Text，只有 TranslateLib 调用的成员。
using System;
using System.Text;

namespace Lv
{
    public static class Crypt
    {
        /// <summary>
        /// 文本 UTF-8 字节的 MD5 十六进制，32 位；16 位取中间 16 个字符
        /// </summary>
        public static string MD5(string str, int length)
        {
            string hex = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str)));
            return length == 16 ? hex.Substring(8, 16) : hex;
        }
    }

    public static class Text
    {
        /// <summary>
        /// 取第一个 start 和其后第一个 end 之间的文本，找不到时为 ""
        /// </summary>
        public static string GetInsideStr(string str, string start, string end)
        {
            int from = str.IndexOf(start, StringComparison.Ordinal);
            if (from < 0)
                return "";
            from += start.Length;
            int to = str.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : str.Substring(from, to - from);
        }
    }
}
