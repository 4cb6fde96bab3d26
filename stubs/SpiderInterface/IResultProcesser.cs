// 替身（stand-in）：采集器程序的插件接口 SpiderInterface 程序集，只有本项目用到的类型。
using System.Collections.Generic;

namespace SpiderInterface
{
    /// <summary>
    /// 采集器对每条采集结果调用的处理插件
    /// </summary>
    public interface IResultProcesser
    {
        void Process(ResponseEntry response, Dictionary<string, string> dic);
    }

    /// <summary>
    /// 采集到的响应（插件不读它的成员）
    /// </summary>
    public class ResponseEntry
    {
    }
}
