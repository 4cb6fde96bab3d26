// 替身（stand-in）：谷歌翻译网页服务器 translate.google.cn，在本机 HTTPS 代理之后。它不翻译：
// 每句话只加上 [从>到] 前缀，按 batchexecute 的格式回答。
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GoogleServer
{
    public class Server
    {
        private const string Host = "translate.google.cn";
        private static readonly Lazy<X509Certificate2> certificate = new Lazy<X509Certificate2>(CreateCertificate);

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8888;
            new Server(port);
            Console.WriteLine("谷歌翻译替身：HTTPS 代理 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在 127.0.0.1:port 上开始监听
        /// </summary>
        public Server(int port)
        {
            _ = certificate.Value;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// translate.google.cn 的自签名证书，像调试代理一样放进当前用户的受信任根证书（只留这一个）
        /// </summary>
        private static X509Certificate2 CreateCertificate()
        {
            using (RSA rsa = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=" + Host, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddDnsName(Host);
                request.CertificateExtensions.Add(names.Build());
                using (X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1)))
                using (X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.RemoveRange(store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=" + Host, false));
                    store.Add(created);
                    // Linux 上 SslStream 要从 PFX 重新载入的证书
                    return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
                }
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream net = client.GetStream())
                {
                    if (!ReadHead(net).StartsWith("CONNECT " + Host + ":443 "))
                    {
                        Write(net, 502, "");
                        return;
                    }
                    Write(net, 200, null);
                    using (SslStream ssl = new SslStream(net))
                    {
                        ssl.AuthenticateAsServer(certificate.Value);
                        string[] head = ReadHead(ssl).Split("\r\n");
                        string length = head.FirstOrDefault(line => line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
                        byte[] body = new byte[length == null ? 0 : int.Parse(length.Substring(15))];
                        ssl.ReadExactly(body);
                        string[] request = head[0].Split(' ');
                        if (request[0] != "POST" || request[1] != "/_/TranslateWebserverUi/data/batchexecute")
                            Write(ssl, 404, "");
                        else
                            Answer(ssl, Encoding.UTF8.GetString(body));
                    }
                }
            }
            catch (Exception)
            {
                // 连接出错：放弃这个连接
            }
        }

        /// <summary>
        /// 读 f.req 的第一个 JSON 值 [[["MkEWBc", INNER, null, "generic"]]]，INNER 为 [[TEXT, FROM, TO, true], ...]；
        /// FROM 或 TO 不是语言代码时这个调用失败，回答里它的结果为 null
        /// </summary>
        private static void Answer(Stream stream, string form)
        {
            string freq = HttpUtility.ParseQueryString(form)["f.req"];
            JArray segments;
            string prefix;
            try
            {
                JToken outer = JToken.ReadFrom(new JsonTextReader(new StringReader(freq)));
                JToken inner = JToken.Parse((string)outer[0][0][1])[0];
                prefix = "[" + inner[1] + ">" + inner[2] + "]";
                // Splits the text into pieces that end in 。！？.!?, plus any unterminated tail, and
                // only prefixes each piece: from zh-CN to en, "世界！再见" gives "[zh-CN>en]世界！" and
                // "[zh-CN>en]再见", where the real service returns translated text.
                segments = new JArray(Regex.Matches((string)inner[0], "[^。！？.!?]*[。！？.!?]|[^。！？.!?]+").Select(m => new JArray(prefix + m.Value)));
            }
            catch (Exception)
            {
                Write(stream, 400, "");
                return;
            }
            string reply = "[null,[[[null,null,null,null,null," + segments.ToString(Formatting.None) + "]]]]";
            // A code must be two or three lowercase letters with an optional -XX region, so zh-CN
            // passes, but a source of auto gets a null result here, while the real service accepts
            // auto to detect the language.
            reply = Regex.IsMatch(prefix, @"^\[[a-z]{2,3}(-[A-Z]{2})?>[a-z]{2,3}(-[A-Z]{2})?\]$") ? JsonConvert.ToString(reply) : "null";
            Write(stream, 200, ")]}'\n\n[[\"wrb.fr\",\"MkEWBc\"," + reply + ",null,null,null,\"generic\"]]");
        }

        /// <summary>
        /// 读到空行为止的请求头
        /// </summary>
        private static string ReadHead(Stream stream)
        {
            StringBuilder head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                head.Append((char)b);
            }
            return head.ToString();
        }

        /// <summary>
        /// 写响应；body 为 null 时只写状态行（CONNECT 的回答）
        /// </summary>
        private static void Write(Stream stream, int status, string body)
        {
            string head = "HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\n";
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            if (body != null)
                head += "Content-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head + "\r\n"));
            stream.Write(bytes);
        }
    }
}
