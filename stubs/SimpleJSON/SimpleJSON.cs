// Stand-in for the SimpleJSON library (not served on NuGet): JSONNode over System.Text.Json.Nodes.
// A node is a live view into its document, so setting AsInt changes the parsed document.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode mValue;
        private readonly JsonNode mParent;
        private readonly string mKey;
        private readonly int mIndex;

        private JSONNode(JsonNode value, JsonNode parent, string key, int index)
        {
            mValue = value;
            mParent = parent;
            mKey = key;
            mIndex = index;
        }

        /// <summary>Null for text that is not JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                JsonNode node = JsonNode.Parse(aJSON);
                return node == null ? null : new JSONNode(node, null, null, -1);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonNode value = null;
                (mValue as JsonObject)?.TryGetPropertyValue(aKey, out value);
                return new JSONNode(value, mValue, aKey, -1);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JsonArray array = mValue as JsonArray;
                return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null, mValue, null, aIndex);
            }
        }

        public int Count
        {
            get { return mValue is JsonArray a ? a.Count : mValue is JsonObject o ? o.Count : 0; }
        }

        public int AsInt
        {
            get
            {
                if (mValue is JsonValue v && v.TryGetValue(out double d)) return (int)d;
                int.TryParse((string)this, out int i);
                return i;
            }
            set
            {
                if (mParent is JsonObject o) o[mKey] = value;
                else if (mParent is JsonArray a) a[mIndex] = value;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if ((object)d == null || d.mValue == null) return null;
            return d.mValue is JsonValue v && v.TryGetValue(out string s) ? s : d.mValue.ToJsonString();
        }

        /// <summary>
        /// Equality is by reference only, so the node that a missing key or index gives is never ==
        /// null here, unlike SimpleJSON, where such a node compares equal to null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !ReferenceEquals(a, b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            return mValue == null ? "" : mValue.ToJsonString();
        }
    }
}
