// Stand-in for LitJson's JsonData (LitJson): a parsed JSON value, read by key or index.
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonElement element;

        public JsonData(JsonElement element)
        {
            this.element = element;
        }

        public JsonData this[string key]
        {
            get { return new JsonData(element.GetProperty(key)); }
        }

        public JsonData this[int index]
        {
            get { return new JsonData(element[index]); }
        }

        public bool IsArray
        {
            get { return element.ValueKind == JsonValueKind.Array; }
        }

        public int Count
        {
            get
            {
                if (IsArray)
                {
                    return element.GetArrayLength();
                }
                int count = 0;
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    count++;
                }
                return count;
            }
        }

        public override string ToString()
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.True:
                    return "True";
                case JsonValueKind.False:
                    return "False";
                default:
                    // Objects and arrays give their raw JSON here, whereas LitJson's JsonData
                    // gives a fixed type label.
                    return element.GetRawText();
            }
        }
    }
}
