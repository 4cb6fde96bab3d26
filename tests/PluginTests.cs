using System;
using System.Collections.Generic;
using Google;
using SpiderInterface;
using Xunit;

namespace Tests
{
    public partial class GoogleTranslateTests
    {
        [Fact]
        public void ProcessTranslatesTheNamedFieldsAlongTheDirection()
        {
            Dictionary<string, string> record = new Dictionary<string, string>
            {
                ["翻译标签"] = "标题, 作者,内容",
                ["翻译方向"] = "zh-CN>en>ja",
                ["翻译代理"] = "127.0.0.1:8888",
                ["标题"] = "你好。",
                ["内容"] = "世界！再见",
            };
            IResultProcesser processer = new GoogleTranslate();
            processer.Process(new ResponseEntry(), record);
            Assert.Equal("[en>ja][zh-CN>en]你好。", record["标题"]);
            // Each step translates the previous step's output: "世界！再见" first becomes
            // "[zh-CN>en]世界！[zh-CN>en]再见"; en>ja then splits that again at ！ and prefixes each
            // piece.
            Assert.Equal("[en>ja][zh-CN>en]世界！[en>ja][zh-CN>en]再见", record["内容"]);
            // The field 作者 is listed in the tags but absent from the record, and it is skipped
            // rather than added.
            Assert.False(record.ContainsKey("作者"));
        }

        [Fact]
        public void ProcessWithoutTagsNeedsTheContentField()
        {
            IResultProcesser processer = new GoogleTranslate();
            Exception error = Assert.Throws<Exception>(() => processer.Process(new ResponseEntry(), new Dictionary<string, string> { ["标题"] = "你好。" }));
            Assert.Equal("没有该标签 内容", error.Message);
        }
    }
}
