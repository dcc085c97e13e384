// Stand-in of the SimpleJSON parser (SimpleJSON.JSONNode): a node of parsed JSON, indexed by position
// or key and read as a string; the parsing is System.Text.Json's.
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode mNode;

        JSONNode(JsonNode node)
        {
            mNode = node;
        }

        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonNode.Parse(json));
        }

        // The n-th element of an array, or the value of the n-th member of an object.
        public JSONNode this[int index]
        {
            get
            {
                if (mNode is JsonArray) return new JSONNode(((JsonArray)mNode)[index]);
                if (mNode is JsonObject) return new JSONNode(((JsonObject)mNode).ElementAt(index).Value);
                return new JSONNode(null);
            }
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(mNode is JsonObject ? ((JsonObject)mNode)[key] : null); }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node == null || node.mNode == null) return null;
            if (node.mNode is JsonValue) return node.mNode.ToString();
            return node.mNode.ToJsonString();
        }
    }
}
