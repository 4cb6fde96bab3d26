// 示例：做采集器程序的那一部分，把参数（每个 名=值）作为一条采集结果交给插件，再打印这条结果。
using System;
using System.Collections.Generic;
using Google;
using SpiderInterface;

namespace SpiderHost
{
    class Program
    {
        static void Main(string[] args)
        {
            // Each argument splits at its first '=', so "a=b=c" gives key a and value b=c; a name
            // given twice keeps its last value.
            Dictionary<string, string> record = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int index = arg.IndexOf('=');
                record[arg.Substring(0, index)] = arg.Substring(index + 1);
            }
            IResultProcesser processer = new GoogleTranslate();
            // The plugin changes record in place, so the loop below prints the fields as they are
            // after processing.
            processer.Process(new ResponseEntry(), record);
            foreach (KeyValuePair<string, string> field in record)
                Console.WriteLine(field.Key + "=" + field.Value);
        }
    }
}
