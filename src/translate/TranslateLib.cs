/*
 * Translates text by posting it to a Google Translate web address. Translatecol is the entry
 * point: it swaps HTML tags for a [123] marker, cuts the text into pieces of at most max_length
 * characters, and sends each piece through RequestGoogleTrans with limited retries. It then pulls
 * the translated segments out of each reply with ParseJson and puts the original tags back in
 * order. ft and Proxy are instance state, set by callers and read on every request. A lazily
 * filled static table maps Chinese language names to codes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Lv;
using System.Net;
using System.Threading;
using Lv.Http;
using Lv.SimpleJson;
using Lv.Js;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Web;
namespace Google
{
    public class TranslateLib
    {
        private IWebProxy proxy;
        /// <summary>
        /// Static, so every instance shares the one table.
        /// </summary>
        private static Dictionary<string, string> diclanguageGoogle = new Dictionary<string, string>();
        /// <summary>
        /// 翻译方向如 cn,en
        /// </summary>
        public string[] ft = null;
        /// <summary>
        /// google支持的语言 key是语言，value是简写
        /// </summary>
        public static Dictionary<string, string> DiclanguageGoogle
        {
            get
            {
                // The Count check fills the table only once; it also keeps the Adds below from
                // throwing on duplicate keys when the getter is called again.
                if (diclanguageGoogle.Count > 0)
                    return diclanguageGoogle;

                // Keys are Chinese language names and values are language codes.
                diclanguageGoogle.Add("阿尔巴尼亚语", "sq");
                diclanguageGoogle.Add("阿拉伯语", " ar");
                diclanguageGoogle.Add("阿塞拜疆语", " az");
                diclanguageGoogle.Add("爱尔兰语", " ga");
                diclanguageGoogle.Add("爱沙尼亚语", " et");
                diclanguageGoogle.Add("巴斯克语", " eu");
                diclanguageGoogle.Add("白俄罗斯语", " be");
                diclanguageGoogle.Add("保加利亚语", " bg");
                diclanguageGoogle.Add("冰岛语", " is");
                diclanguageGoogle.Add("波兰语", " pl");
                diclanguageGoogle.Add("波斯尼亚语", " bs");
                diclanguageGoogle.Add("波斯语", " fa");
                diclanguageGoogle.Add("布尔语(南非荷兰语)", " af");
                diclanguageGoogle.Add("丹麦语", " da");
                diclanguageGoogle.Add("德语", " de");
                diclanguageGoogle.Add("俄语", " ru");
                diclanguageGoogle.Add("法语", " fr");
                diclanguageGoogle.Add("菲律宾语", " tl");
                diclanguageGoogle.Add("芬兰语", " fi");
                diclanguageGoogle.Add("高棉语", " km");
                diclanguageGoogle.Add("格鲁吉亚语", " ka");
                diclanguageGoogle.Add("古吉拉特语", " gu");
                diclanguageGoogle.Add("海地克里奥尔语", " ht");
                diclanguageGoogle.Add("韩语", " ko");
                diclanguageGoogle.Add("荷兰语", " nl");
                diclanguageGoogle.Add("加利西亚语", " gl");
                diclanguageGoogle.Add("加泰罗尼亚语", " ca");
                diclanguageGoogle.Add("捷克语", " cs");
                diclanguageGoogle.Add("卡纳达语", " kn");
                diclanguageGoogle.Add("克罗地亚语", " hr");
                diclanguageGoogle.Add("拉丁语", " la");
                diclanguageGoogle.Add("拉脱维亚语", " lv");
                diclanguageGoogle.Add("老挝语", " lo");
                diclanguageGoogle.Add("立陶宛语", " lt");
                diclanguageGoogle.Add("罗马尼亚语", " ro");
                diclanguageGoogle.Add("马耳他语", " mt");
                diclanguageGoogle.Add("马拉地语", " mr");
                diclanguageGoogle.Add("马来语", " ms");
                diclanguageGoogle.Add("马其顿语", " mk");
                diclanguageGoogle.Add("孟加拉语", " bn");
                diclanguageGoogle.Add("苗语", " hmn");
                diclanguageGoogle.Add("挪威语", " no");
                diclanguageGoogle.Add("葡萄牙语", " pt");
                diclanguageGoogle.Add("日语", " ja");
                diclanguageGoogle.Add("瑞典语", " sv");
                diclanguageGoogle.Add("塞尔维亚语", " sr");
                diclanguageGoogle.Add("世界语", " eo");
                diclanguageGoogle.Add("斯洛伐克语", " sk");
                diclanguageGoogle.Add("斯洛文尼亚语", " sl");
                diclanguageGoogle.Add("斯瓦希里语", " sw");
                diclanguageGoogle.Add("宿务语", " ceb");
                diclanguageGoogle.Add("泰卢固语", " te");
                diclanguageGoogle.Add("泰米尔语", " ta");
                diclanguageGoogle.Add("泰语", " th");
                diclanguageGoogle.Add("土耳其语", " tr");
                diclanguageGoogle.Add("威尔士语", " cy");
                diclanguageGoogle.Add("乌尔都语", " ur");
                diclanguageGoogle.Add("乌克兰语", " uk");
                diclanguageGoogle.Add("希伯来语", " iw");
                diclanguageGoogle.Add("希腊语", " el");
                diclanguageGoogle.Add("西班牙语", " es");
                diclanguageGoogle.Add("匈牙利语", " hu");
                diclanguageGoogle.Add("亚美尼亚语", " hy");
                diclanguageGoogle.Add("意大利语", " it");
                diclanguageGoogle.Add("意第绪语", " yi");
                diclanguageGoogle.Add("印地语", " hi");
                diclanguageGoogle.Add("印尼语", " id");
                diclanguageGoogle.Add("印尼爪哇语", " jw");
                diclanguageGoogle.Add("英语", " en");
                diclanguageGoogle.Add("越南语", " vi");
                diclanguageGoogle.Add("中文", " zh-CN");
                return diclanguageGoogle;
            }
            // Replaces the whole table; a non-empty table set here is returned unchanged, and an
            // empty one is filled with the list above on the next get.
            set { diclanguageGoogle = value; }
        }

        /// <summary>
        /// 代理
        /// </summary>
        public IWebProxy Proxy { get => proxy; set => proxy = value; }

        /// <summary>
        /// Upper bound, in characters, on each piece sent in one request.
        /// </summary>
        private int max_length = 1000;
        /// <summary>
        /// Google Translate host addresses across country domains.
        /// </summary>
        private string[] ggs = {
"http://translate.google.cn/","http://translate.google.com","http://translate.google.com.hk","http://translate.google.com.tw",
"http://translate.google.ae","http://translate.google.com.af","http://translate.google.com.ag","http://translate.google.com.ai",
"http://translate.google.am","http://translate.google.com.ar","http://translate.google.as","http://translate.google.at",
"http://translate.google.com.au","http://translate.google.az","http://translate.google.ba","http://translate.google.com.bd",
"http://translate.google.be","http://translate.google.bg","http://translate.google.com.bh","http://translate.google.bi",
"http://translate.google.com.bn","http://translate.google.com.bo","http://translate.google.com.br","http://translate.google.bs",
"http://translate.google.co.bw","http://translate.google.com.by","http://translate.google.com.bz","http://translate.google.ca",
"http://translate.google.cd","http://translate.google.cg","http://translate.google.ch","http://translate.google.ci",
"http://translate.google.co.ck","http://translate.google.cl","http://translate.google.com.co","http://translate.google.co.cr",
"http://translate.google.com.cu","http://translate.google.cz","http://translate.google.de","http://translate.google.dj",
"http://translate.google.dk","http://translate.google.dm","http://translate.google.com.do","http://translate.google.com.ec",
"http://translate.google.ee","http://translate.google.com.eg","http://translate.google.es","http://translate.google.com.et",
"http://translate.google.com.fj","http://translate.google.fm","http://translate.google.fr","http://translate.google.ge",
"http://translate.google.gg","http://translate.google.com.gi","http://translate.google.gl","http://translate.google.gm",
"http://translate.google.gp","http://translate.google.gr","http://translate.google.com.gt","http://translate.google.gy",
"http://translate.google.hr","http://translate.google.ht","http://translate.google.hu","http://translate.google.co.id",
"http://translate.google.ie","http://translate.google.co.il","http://translate.google.im","http://translate.google.co.in",
"http://translate.google.is","http://translate.google.it","http://translate.google.je","http://translate.google.com.jm",
"http://translate.google.jo","http://translate.google.co.jp","http://translate.google.co.ke","http://translate.google.com.kh",
"http://translate.google.ki","http://translate.google.kg","http://translate.google.co.kr","http://translate.google.kz",
"http://translate.google.la","http://translate.google.li","http://translate.google.lk","http://translate.google.co.ls",
"http://translate.google.lt","http://translate.google.lu","http://translate.google.lv","http://translate.google.com.ly",
"http://translate.google.co.ma","http://translate.google.md","http://translate.google.mn","http://translate.google.ms",
"http://translate.google.com.mt","http://translate.google.mu","http://translate.google.mv","http://translate.google.mw",
"http://translate.google.com.mx","http://translate.google.com.na"
        };
        Random rd = new Random();
        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks);
        /// <summary>
        /// 按方向翻译 cn-en 为中译英 否则按 > 分隔的方向翻译
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string AutoTranslate(string content, string direction)
        {
            // "cn-en" is a shortcut. Any other value is split on '>', and only its first two codes
            // are used. A value with no '>' gives a one-element array, so ft[1] throws
            // IndexOutOfRangeException here, outside Translatecol's catch.
            if (direction == "cn-en")
                ft = new string[] { "zh-CN", "en" };
            else
            {
                ft = direction.Split(new char[] { '>' });
            }
            // Also leaves ft set on the instance, where the spider plugin reads it.
            return Translatecol(content, ft[0], ft[1]);

        }
        /// <summary>
        /// 翻译长字符串
        /// </summary>
        /// <param name="content"></param>
        /// <param name="f"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public string Translatecol(string content, string f, string t)
        {
            // Any exception becomes a returned string of 翻译错误： plus the message, so callers get
            // text back rather than an exception.
            try
            {

                //匹配html
                var mcHtmlTag = Regex.Matches(content, @"<(/*)([^>]*)>", RegexOptions.IgnoreCase);
                // Each tag becomes the literal [123] so the service sees only plain text;
                // "<p>Hi</p>" becomes "[123]Hi[123]". mcHtmlTag keeps the original tags in order
                // so they can be put back later.
                if (mcHtmlTag.Count > 0)
                {
                    content = Regex.Replace(content, @"<(/*)([^>]*)>", "[123]");
                }

                // Counts retries for the whole call, not per piece: once three retries are spent,
                // a later failing piece gets none.
                int index_err = 0;
                int httpCode = 0;
                string translated = "";
                while (content.Length > 0)
                {
                    string temp = "";
                    if (content.Length > max_length)
                    {
                        //不从 [123] 中间分开
                        int length = content.IndexOf("[123]", max_length - 4, StringComparison.Ordinal);
                        // The search starts at max_length-4 (996), so a marker starting at 996 to
                        // 999, which would straddle the cut, moves whole to the next piece. A
                        // marker found at 998 cuts at 998; a marker at 1200 or none found cuts at
                        // 1000.
                        if (length < 0 || length >= max_length)
                            length = max_length;
                        temp = content.Substring(0, length);
                        content = content.Remove(0, length);
                    }
                    else
                    {
                        temp = content;
                        content = "";
                    }
                    string html = RequestGoogleTrans(temp, f, t, out httpCode);
                    // Retries only on a non-200 status, one second apart. A transport exception is
                    // rethrown by RequestGoogleTrans and goes straight to the catch below with no
                    // retry.
                    while (httpCode != 200 && index_err < 3)
                    {
                        Thread.Sleep(1000);
                        html = RequestGoogleTrans(temp, f, t, out httpCode);
                        index_err++;
                    }
                    if (httpCode != 200)
                    {
                        // One piece that still fails discards the pieces already translated, and
                        // the whole call returns an empty string.
                        return "";

                    }
                    // Pieces are joined with nothing between them.
                    translated += ParseJson(html);

                }

                //重新加入html
                if (mcHtmlTag.Count > 0)
                {
                    // Markers are filled with the saved tags in order of appearance; markers
                    // beyond the saved count become empty. Tags land in the right place only if
                    // the translation keeps the markers in their original number and order.
                    int mcIndex = 0;
                    translated = Regex.Replace(translated, @"\[123\]", delegate (Match m)
                    {
                        if (mcIndex < mcHtmlTag.Count)
                            return mcHtmlTag[mcIndex++].Groups[0].Value;
                        else return "";
                    });

                }
                return translated;
            }
            catch (Exception ex)
            {

                return "翻译错误：" + ex.Message;


            }
        }
        /// <summary>
        /// 生成tk
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private string GetTK(string content)
        {
            // Runs the JScript function TL from the js resource on content and returns its result
            // as a string; the engine and the parsed script are both disposed.
            string code = Resource1.js;
            string resut = "";
            using (ScriptEngine script = new ScriptEngine("jscript"))
            {

                using (ParsedScript ps = script.Parse(code))
                {
                    resut = ps.CallMethod("TL", content).ToString();
                }
            }
            return resut;

        }
        /// <summary>
        /// 获取英文分段 encodeURIComponent
        /// </summary>
        /// <returns></returns>
        private string GetEnContent(string content)
        {

            // Runs JavaScript encodeURIComponent on content through a JScript engine.
            string code = " function Ez(a) { return encodeURIComponent(String(a))}";
            string resut = "";
            using (ScriptEngine script = new ScriptEngine("jscript"))
            {

                ParsedScript ps = script.Parse(code);
                resut = ps.CallMethod("Ez", content).ToString();
            }
            return resut;
        }

        /// <summary>
        /// 请求谷歌(旧版，无效)
        /// </summary>
        /// <param name="han"></param>
        /// <param name="f"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private string RequestGoogleTrans_Old(string han, string f, string t, out int httpCode)
        {
            try
            {
                // Line breaks and tabs are removed, not turned into spaces, so "a\nb" is sent as
                // "ab".
                han = han.Replace("\n", "").Replace("\t", "").Replace("\r", "").Trim();
                f = f.Trim();
                t = t.Trim();
                HttpProc hp = new HttpProc();
                hp.WebProxy = Proxy;
                hp.Encoding = Encoding.UTF8;
                hp.Proc();
                httpCode = hp.StatusCode;
                return hp.ResHtml;
            }
            catch (Exception ex)
            {
                // Reports -1 as the status before rethrowing.
                httpCode = -1;
                throw ex;
            }
        }
        /// <summary>
        /// 请求谷歌
        ///</summary>
        /// <param name="han"></param>
        /// <param name="f"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private string RequestGoogleTrans(string han, string f, string t, out int httpCode)
        {
            try
            {
                // Line breaks and tabs are removed, not turned into spaces, so "a\nb" is sent as
                // "ab".
                han = han.Replace("\n", "").Replace("\t", "").Replace("\r", "").Trim();


                // HttpUtility.UrlEncode writes spaces as + and hex in lower case, which is why the
                // replacements below match %5c. The text sits inside a string nested in the form
                // field, so spaces become %20 and backslash-n and escaped quotes get extra encoded
                // backslashes; %27 goes back to a plain apostrophe.
                han = System.Web.HttpUtility.UrlEncode(han, Encoding.UTF8);
                han = han.Replace("+", "%20")
                    .Replace("%5cn", "%5c%5cn")
                      .Replace("%5c%22", "%5c%5c%5c%22")
                    .Replace("%27", "'");

                f = f.Trim();
                t = t.Trim();
                HttpProc hp = new HttpProc();

                // The header value is the current UTC hour plus an MD5 of that hour with a fixed
                // suffix, so it changes every hour.
                string dateTimeHour = DateTime.UtcNow.ToString("yyyy-MM-dd HH");
                hp.RequestHeaders.Add("AppLVKey", dateTimeHour + "," + Crypt.MD5(dateTimeHour + "<APP_KEY_SALT>", 32));

                if (Proxy != null)
                    hp.WebProxy = Proxy;
                hp.Address = "https://translate.google.cn/_/TranslateWebserverUi/data/batchexecute";
                hp.Method = "POST";
                hp.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
                // The template must contain {0} at least once, or postParts[1] throws. The text
                // goes where {0} was, and {1} and {2} in the part after it become the source and
                // target codes. Each template part is URL-encoded alone, so the already encoded
                // text is not encoded twice.
                string[] postParts = Resource1.postString.Split(new string[] { "{0}" }, StringSplitOptions.None);
                string beforeText = postParts[0];
                beforeText = System.Web.HttpUtility.UrlEncode(beforeText, Encoding.UTF8);
                string afterText = postParts[1].Replace("{1}", f).Replace("{2}", t);
                afterText = System.Web.HttpUtility.UrlEncode(afterText, Encoding.UTF8);
                string postData = "f.req=" + beforeText + han + afterText;
                postData += han;

                hp.StrPostdata = postData;
                hp.Encoding = Encoding.UTF8;

                // Sends the request; the status code and body are read only after it returns.
                hp.Proc();
                httpCode = hp.StatusCode;
                return hp.ResHtml;
            }
            catch (Exception ex)
            {
                // Reports -1 and rethrows, so Translatecol's outer catch handles it and no retry
                // happens.
                httpCode = -1;
                throw ex;
            }
        }

        /// <summary>
        /// 正常的html仅匹配<>中间的
        /// </summary>
        /// <param name="han"></param>
        /// <returns>被取走的部分</returns>
        private Dictionary<string, string> GetHtml(ref string han)
        {
            // Swaps each tag for a numeric key and returns a map from key to tag. The first tag
            // gets id 11, so its key is "112199887" + "11" + "11219982387". A key already present
            // in the text switches to a longer form that repeats the id.
            Dictionary<string, string> value = new Dictionary<string, string>();

            var mcHtmlTag = Regex.Matches(han, @"(?<html><[^>]*?>)", RegexOptions.IgnoreCase);
            int id = 10;
            foreach (Match item in mcHtmlTag)
            {
                id++;
                string key = "112199887" + id.ToString() + "11219982387";
                if (han.Contains(key))
                {
                    key = "1121" + id.ToString() + "99887" + id.ToString() + "112199" + id.ToString() + "82387";
                }
                string html = item.Groups["html"].Value;
                value.Add(key, html);
                // Replace swaps every copy of the same tag at once, so a repeated tag stays in the
                // text under the first key it received.
                han = han.Replace(html, key);



            }
            return value;

        }
        /// <summary>
        /// 如果翻译完后遇到标点符号 谷歌会中间加空格导致结果不正确
        /// </summary>
        /// <param name="srcStr"></param>
        private string DealSymbol(string srcStr)
        {
            string resulStr = string.Empty;


            return resulStr;
        }
        /// <summary>
        /// 解析josn
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        private string ParseJson_Old(string html)
        {
            string value = string.Empty;

            // Reads json[0] as a list of arrays and joins element 0 of each entry that has at
            // least three items.
            JSONNode json = JSON.Parse(html);
            foreach (JSONArray item in json[0].AsArray)
            {
                if (item.Count >= 3)
                    value += item[0].Value;
            }
            return value;
        }
        private string ParseJson(string html)
        {
            string value = string.Empty;
            try
            {

                // Takes the text between the two markers and adds a closing "]" to make an array.
                string json = Text.GetInsideStr(html, "\"MkEWBc\",\"", "]\",") + "]";

                // Unescapes the inner JSON, which arrives as a string inside the outer reply. The
                // order of the three replacements matters, because each one acts on the output of
                // the one before.
                json = json.Replace("\\\\n", "\\r\\n").Replace("\\\"", "\"").Replace("\\\\\"", "\\\\\\\"");

                JArray jo = JsonConvert.DeserializeObject<JArray>(json);
                // Position [1][0][0][5] holds the list of translated segments; element 0 of each
                // segment is its text, and the loop joins the segments in order.
                JArray jarr = (JArray)jo[1][0][0][5];
                StringBuilder content = new StringBuilder();

                for (int i = 0; i < jarr.Count; i++)
                {
                    content.Append(jarr[i][0].ToString());

                }

                value = content.ToString();
            }
            catch (Exception)
            {
                // Rethrows unchanged, so Translatecol's catch turns parse failures into the 翻译错误：
                // text.
                throw;
            }

            return value;
        }


        private object myLock = new object();
    }
}
