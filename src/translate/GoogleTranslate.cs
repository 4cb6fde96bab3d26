/*
 * Implements IResultProcesser by translating fields of a result in place. Process reads its
 * settings from the same dictionary it rewrites, sets up one shared TranslateLib with a language
 * chain and a proxy, then replaces each chosen field with its translation. A chain such as
 * zh-CN>en>ja is applied one hop at a time through each consecutive pair. Main translates a local
 * file through a fixed local proxy and prints the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SpiderInterface;
using System.Web;
using System.Net;

namespace Google
{
    public class GoogleTranslate : IResultProcesser
    {
        static void Main()
        {
            string text = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "Test.txt", Encoding.UTF8);
            TranslateLib tl = new TranslateLib();
            tl.Proxy = new WebProxy("127.0.0.1", 8888);
            string txt = tl.Translatecol(text, "zh-CN", "en");
            Console.WriteLine(txt);
            Console.ReadLine();

        }

        /// <summary>
        /// Kept across Process calls, so ft and Proxy set by one call stay in force for later calls
        /// that omit those settings.
        /// </summary>
        TranslateLib google = new TranslateLib();
        public void Process(ResponseEntry response, Dictionary<string, string> dic)
        {
            List<string> tags = new List<string>();
            if (dic.ContainsKey("翻译标签"))
            {
                // Names without a matching key in dic are dropped; "标题, 作者" with no 作者 key leaves
                // only 标题.
                string[] titems = dic["翻译标签"].Split(new char[] { ',' });
                foreach (string item in titems)
                {
                    if (dic.ContainsKey(item.Trim()))
                        tags.Add(item.Trim());
                }
            }
            else
            {
                // Added without a key check; if 内容 is absent the loop below throws.
                tags.Add("内容");
            }

            if (dic.ContainsKey("翻译方向"))
            {
                string direction = dic["翻译方向"];
                // Needs a '>' after the first character; "zh-CN>en>ja" gives three codes and so
                // two hops.
                if (direction.IndexOf('>') > 0)
                {
                    google.ft = direction.Split(new char[] { '>' });
                }
            }
            if (google.ft == null)
            {
                google.ft = new string[] { "zh-CN", "en" };
            }

            if (dic.ContainsKey("翻译代理"))
            {
                string proxystr = dic["翻译代理"];
                // Expects host:port; a port that fails int.Parse is ignored and the earlier proxy
                // stays.
                string[] proxyinfos = proxystr.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                if (proxyinfos.Length == 2)
                {
                    try
                    {
                        google.Proxy = new WebProxy(proxyinfos[0], int.Parse(proxyinfos[1]));
                    }
                    catch (Exception)
                    {
                    }
                }

            }

            if (google.Proxy == null)
            {
                google.Proxy = System.Net.WebRequest.GetSystemWebProxy();
            }
            foreach (string tag in tags)
            {
                for (int i = 0; i < google.ft.Length; i++)
                {
                    if (!dic.ContainsKey(tag))
                        throw new Exception("没有该标签 " + tag);
                    // n codes give n-1 hops: for [zh-CN, en, ja], i=0 goes zh-CN to en and i=1
                    // goes en to ja, while i=2 is skipped; a single code translates nothing.
                    if (google.ft.Length - i > 1)
                        dic[tag] = google.Translatecol(dic[tag].ToString(), google.ft[i], google.ft[i + 1]);

                }

            }

        }


    }

}
