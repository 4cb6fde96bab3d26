// 替代（replacement）：作者自己的 Lv 库的 Lv.Js（Windows JScript 引擎的封装），交给 Jint 运行同样的脚本。
using System;
using Jint;

namespace Lv.Js
{
    public class ScriptEngine : IDisposable
    {
        private readonly Engine engine = new Engine();

        /// <param name="language">脚本语言，如 jscript</param>
        public ScriptEngine(string language)
        {
        }

        public ParsedScript Parse(string code)
        {
            return new ParsedScript(engine.Execute(code));
        }

        public void Dispose()
        {
            engine.Dispose();
        }
    }

    public class ParsedScript : IDisposable
    {
        private readonly Engine engine;

        internal ParsedScript(Engine engine)
        {
            this.engine = engine;
        }

        public object CallMethod(string name, params object[] args)
        {
            return engine.Invoke(name, args).ToObject();
        }

        public void Dispose()
        {
        }
    }
}
