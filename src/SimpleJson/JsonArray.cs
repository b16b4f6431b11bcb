/*
 * JSON array as a List<object>; ToString gives its JSON text, or an empty string on null.
 */
using System.Collections.Generic;

namespace SimpleJson {
    public class JsonArray : List<object> {
        public JsonArray() {
        }

        public JsonArray(int capacity) : base(capacity) {
        }

        public override string ToString() {
            return SimpleJson.SerializeObject(this) ?? string.Empty;
        }
    }
}
