using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Google;
using GoogleServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 谷歌翻译替身在 127.0.0.1:8888（Main 的代理）
    /// </summary>
    public partial class GoogleTranslateTests
    {
        private static readonly IWebProxy proxy = new WebProxy("127.0.0.1", 8888);

        static GoogleTranslateTests()
        {
            new Server(8888);
        }

        [Fact]
        public void MainPrintsTestTxtTranslated()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Console.ReadLine or Read on this empty input returns at once, finding nothing,
            // instead of waiting.
            Console.SetIn(new StringReader(""));
            typeof(GoogleTranslate).Assembly.EntryPoint.Invoke(null, null);
            Assert.Equal("[zh-CN>en]<p>今天天气很好，我们去<b>公园</b>散步吧！[zh-CN>en]</p><p>你想一起去吗？[zh-CN>en]</p>", output.ToString().TrimEnd());
        }

        [Fact]
        public void LongTextGoesInChunksJoinedInOrderWithItsTags()
        {
            TranslateLib lib = new TranslateLib { Proxy = proxy };
            string translated = lib.Translatecol("<b>" + new string('甲', 993) + "</b><i>" + new string('乙', 205) + "</i>", "zh-CN", "en");
            // Two prefixes mean two requests. First went "<b>" plus 993 甲 (996 characters), then
            // the 216-character rest. Neither piece has a sentence end inside it.
            Assert.Equal("[zh-CN>en]<b>" + new string('甲', 993) + "[zh-CN>en]</b><i>" + new string('乙', 205) + "</i>", translated);
        }

        [Fact]
        public void DirectionsReachTheServerAsTrimmedCodes()
        {
            TranslateLib lib = new TranslateLib { Proxy = proxy };
            Assert.Equal("[zh-CN>en]你好。", lib.AutoTranslate("你好。", "cn-en"));
            string direction = TranslateLib.DiclanguageGoogle["中文"] + ">" + TranslateLib.DiclanguageGoogle["日语"];
            Assert.Equal("[zh-CN>ja]你好。", lib.AutoTranslate("你好。", direction));
        }

        [Fact]
        public void FailuresAnswerAnErrorOrNothing()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            // Port 0 lets the system pick a free port. Stopping the listener leaves that port
            // closed, so the proxy connection is refused.
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string refused = new TranslateLib { Proxy = new WebProxy("127.0.0.1", port) }.Translatecol("你好。", "zh-CN", "en");
            Assert.Equal("翻译错误：Connection refused (127.0.0.1:" + port + ")", refused);

            Assert.Equal("", new TranslateLib { Proxy = proxy }.Translatecol("他说\"你好\"。", "zh-CN", "en"));
            Assert.StartsWith("翻译错误：", new TranslateLib { Proxy = proxy }.AutoTranslate("你好。", "中文>英语"));
        }
    }
}
