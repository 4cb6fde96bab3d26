// 替代（replacement）：作者自己的 Lv 库的 Lv.SimpleJson，交给 Newtonsoft.Json 的 JToken。
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Lv.SimpleJson
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Wrap(JToken.Parse(json));
        }
    }

    public class JSONNode
    {
        protected readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// 数组成为 JSONArray，其余成为 JSONNode
        /// </summary>
        internal static JSONNode Wrap(JToken token)
        {
            return token is JArray array ? new JSONArray(array) : new JSONNode(token);
        }

        public JSONNode this[int index] => Wrap(token[index]);

        public string Value => token.Type == JTokenType.String ? (string)token : token.ToString();

        public JSONArray AsArray => token is JArray array ? new JSONArray(array) : null;
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        internal JSONArray(JArray array) : base(array)
        {
        }

        public int Count => ((JArray)token).Count;

        public IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (JToken item in (JArray)token)
                yield return Wrap(item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
