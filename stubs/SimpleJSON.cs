// Small working replacement for SimpleJSON, which no package registry serves: the members the game's scripts
// call. Parsing hands on to System.Text.Json; ToString writes valid JSON that keeps numbers, true/false and
// strings as they came.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return null; }
        }

        public virtual JSONNode this[int index]
        {
            get { return null; }
        }

        public virtual string Value
        {
            get { return ToString(); }
        }

        public int AsInt
        {
            // Text that is not a number throws here; SimpleJSON's AsInt returns 0 instead.
            get { return int.Parse(Value, CultureInfo.InvariantCulture); }
        }

        public bool AsBool
        {
            // Anything but true or false throws here, unlike SimpleJSON's lenient AsBool.
            get { return bool.Parse(Value); }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return From(document.RootElement);
            }
        }

        private static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                        obj.Add(property.Name, From(property.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.Add(From(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString());
                default:
                    return new JSONData(element.GetRawText(), element.GetRawText());
            }
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public int Count
        {
            get { return items.Count; }
        }

        public override JSONNode this[int index]
        {
            get { return items[index]; }
        }

        public void Add(JSONNode item)
        {
            items.Add(item);
        }

        public override string ToString()
        {
            return "[" + string.Join(",", items) + "]";
        }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            // A missing key gives null here, where SimpleJSON returns a lazy-creator node. A
            // repeated key returns its first value, where SimpleJSON keeps the last one added.
            get { return members.FirstOrDefault(m => m.Key == key).Value; }
        }

        public void Add(string key, JSONNode item)
        {
            members.Add(new KeyValuePair<string, JSONNode>(key, item));
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return "{" + string.Join(",", members.Select(m => JsonSerializer.Serialize(m.Key) + ":" + m.Value)) + "}";
        }
    }

    public class JSONData : JSONNode
    {
        private readonly string value;
        private readonly string json;

        public JSONData(string value) : this(value, JsonSerializer.Serialize(value))
        {
        }

        public JSONData(int value) : this(value.ToString(CultureInfo.InvariantCulture), value.ToString(CultureInfo.InvariantCulture))
        {
        }

        public JSONData(bool value) : this(value ? "true" : "false", value ? "true" : "false")
        {
        }

        internal JSONData(string value, string json)
        {
            this.value = value;
            this.json = json;
        }

        public override string Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return json;
        }
    }
}
