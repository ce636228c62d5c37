// Stand-in for the SimpleJSON library: the JSONNode members the room configs use (Parse, the
// string indexer, bool conversions, compact ToString), handing the work on to System.Text.Json.
// A missing key reads false and is not added to the object.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node) { this.node = node; }

        public static JSONNode Parse(string json) => new JSONNode(JsonNode.Parse(json));

        public JSONNode this[string key]
        {
            get => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode value) ? value : null);
            set => node.AsObject()[key] = value?.node?.Parent == null ? value?.node : value.node.DeepClone();
        }

        public static implicit operator bool(JSONNode n) => n?.node is JsonValue v && v.TryGetValue(out bool b) && b;
        public static implicit operator JSONNode(bool b) => new JSONNode(JsonValue.Create(b));

        public override string ToString() => node?.ToJsonString() ?? "null";
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) => JSONNode.Parse(json);
    }
}
