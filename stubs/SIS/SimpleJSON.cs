// Stand-in for SimpleJSON as the SIS billing plug-in passes it, not the real library: a JSON value
// node (JSONNode) and a single-value node (JSONData) with the conversions callers use.
using System.Globalization;

namespace SimpleJSON
{
    /// <summary>A JSON value. This stand-in holds single values only, kept as text.</summary>
    public class JSONNode
    {
        public virtual string Value { get; set; } = "";

        public virtual int AsInt
        {
            get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>A node holding one value (text or a whole number).</summary>
    public class JSONData : JSONNode
    {
        public JSONData(string value) { Value = value ?? ""; }
        public JSONData(int value) { AsInt = value; }
    }
}
