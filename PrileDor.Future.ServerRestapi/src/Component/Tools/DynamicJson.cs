using System;
using System.Collections;
using System.Dynamic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrileDor.Component.Tools
{
    /// <summary>
    /// A parsed JSON reply read through dynamic: objects and arrays stay wrapped, strings, numbers
    /// and bools come out as plain values, and JSON null or a missing member reads as null.
    /// </summary>
    public class DynamicJson : DynamicObject, IEnumerable
    {
        private readonly JToken token;

        private DynamicJson(JToken token)
        {
            this.token = token;
        }

        public static dynamic Parse(string json)
        {
            // Numbers are kept as decimal and dates as their text, so ToString gives back what
            // the reply said.
            using (var reader = new JsonTextReader(new StringReader(json)) { FloatParseHandling = FloatParseHandling.Decimal, DateParseHandling = DateParseHandling.None })
            {
                return Wrap(JToken.ReadFrom(reader));
            }
        }

        private static object Wrap(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null || value.Type == JTokenType.Undefined)
                return null;
            if (value is JValue)
                return ((JValue)value).Value;
            return new DynamicJson(value);
        }

        /// <summary>
        /// True only when this is an object that has the named property.
        /// </summary>
        public bool IsDefined(string name)
        {
            return token is JObject && ((JObject)token).Property(name) != null;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = token is JObject ? Wrap(token[binder.Name]) : null;
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            object index = indexes[0];
            if (index is string)
                result = token is JObject ? Wrap(token[(string)index]) : null;
            else
                result = Wrap(token[Convert.ToInt32(index)]);
            return true;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            if (binder.Type == typeof(object[]) && token is JArray)
            {
                result = token.Select(Wrap).ToArray();
                return true;
            }
            result = null;
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return token.Children().Select(Wrap).GetEnumerator();
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
