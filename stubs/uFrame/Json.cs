// Stand-in for uFrame's JSON (uFrame.Json: JSON.Parse, JSONNode, JSONClass, JSONData), handing the
// parsing and writing on to System.Text.Json. A missing key gives a node that equals null and reads
// as empty, 0 or false.
using System.Globalization;
using System.Text.Json.Nodes;

namespace uFrame.Json
{
    public static class JSON
    {
        public static JSONNode Parse(string json) { return JSONNode.Wrap(JsonNode.Parse(json)); }
    }

    public class JSONNode
    {
        internal JsonNode node;

        internal static JSONNode Wrap(JsonNode n)
        {
            if (n == null) return new JSONNode();
            return n is JsonObject ? new JSONClass { node = n } : new JSONData { node = n };
        }

        public virtual JSONNode this[string key]
        {
            get { return node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? Wrap(v) : new JSONNode(); }
        }

        public string Value
        {
            get
            {
                if (node == null) return "";
                if (node is JsonValue v && v.TryGetValue<string>(out var s)) return s;
                // An object or array gives its JSON text here, for example {"x":1}. SimpleJSON
                // gives an empty string as an object's Value.
                return node.ToJsonString();
            }
        }

        public string AsString { get { return Value; } }
        public int AsInt { get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : (int)AsFloat; } }
        public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f; } }
        /// <summary>
        /// Text other than true or false falls back to AsInt != 0, so "yes" gives false. SimpleJSON
        /// gives true for any non-empty Value.
        /// </summary>
        public bool AsBool { get { return bool.TryParse(Value, out var b) ? b : AsInt != 0; } }
        public UnityEngine.Vector3 AsVector3
        {
            get { return new UnityEngine.Vector3(this["x"].AsFloat, this["y"].AsFloat, this["z"].AsFloat); }
        }

        public override string ToString() { return node == null ? "" : node.ToJsonString(); }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return ReferenceEquals(a, null) || a.node == null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() { node = new JsonObject(); }
        public void Add(string key, JSONNode item) { ((JsonObject)node)[key] = item.node?.DeepClone(); }
    }

    public class JSONData : JSONNode
    {
        internal JSONData() { }
        public JSONData(string value) { node = JsonValue.Create(value); }
        public JSONData(int value) { node = JsonValue.Create(value); }
        public JSONData(float value) { node = JsonValue.Create(value); }
        public JSONData(bool value) { node = JsonValue.Create(value); }
        public JSONData(UnityEngine.Vector3 value) { node = new JsonObject { ["x"] = value.x, ["y"] = value.y, ["z"] = value.z }; }
    }
}
