// 替代（replacement）：作者自己的 Lv 库的 Lv.Http.HttpProc，只有 TranslateLib 调用的成员。
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Lv.Http
{
    public class HttpProc
    {
        public string Address { get; set; }
        public string Method { get; set; } = "GET";
        public string ContentType { get; set; }
        public string StrPostdata { get; set; }
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        /// <summary>
        /// 代理，为 null 时用默认代理
        /// </summary>
        public IWebProxy WebProxy { get; set; }
        public Dictionary<string, string> RequestHeaders { get; } = new Dictionary<string, string>();
        public int StatusCode { get; private set; }
        public string ResHtml { get; private set; }

        /// <summary>
        /// 发送请求，设置 StatusCode 和 ResHtml（错误状态也一样）；得不到响应时抛出异常
        /// </summary>
        public void Proc()
        {
            HttpClientHandler handler = new HttpClientHandler();
            if (WebProxy != null)
                handler.Proxy = WebProxy;
            using (HttpClient client = new HttpClient(handler))
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(Method), Address))
            {
                foreach (KeyValuePair<string, string> header in RequestHeaders)
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                if (StrPostdata != null)
                {
                    request.Content = new ByteArrayContent(Encoding.GetBytes(StrPostdata));
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", ContentType);
                }
                using (HttpResponseMessage response = client.Send(request))
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding))
                {
                    StatusCode = (int)response.StatusCode;
                    ResHtml = reader.ReadToEnd();
                }
            }
        }
    }
}
