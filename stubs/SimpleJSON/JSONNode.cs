// Stand-in for SimpleJSON's JSONNode (a JSON library): parsing and reading are handed on to
// System.Text.Json. A missing key gives a node that converts to null, so lookups chain safely.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode node;

        private JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonNode.Parse(json));
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                JsonNode child;
                return new JSONNode(obj != null && obj.TryGetPropertyValue(key, out child) ? child : null);
            }
        }

        // A string gives its text; a number or true/false gives its JSON text; a missing key or
        // JSON null gives null.
        public static implicit operator string(JSONNode value)
        {
            if (value == null || value.node == null)
            {
                return null;
            }
            JsonValue jsonValue = value.node as JsonValue;
            string text;
            if (jsonValue != null && jsonValue.TryGetValue(out text))
            {
                return text;
            }
            return value.node.ToJsonString();
        }

        public override string ToString()
        {
            return node == null ? "null" : node.ToJsonString();
        }
    }
}
