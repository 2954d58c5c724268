// Stand-in for the SimpleJSON library: a read-only JSON node that hands the work to Newtonsoft's JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	/// <summary>A JSON value; a missing key gives an empty node.</summary>
	public class JSONNode
	{
		private readonly JToken m_token;

		private JSONNode(JToken token)
		{
			m_token = token;
		}

		public static JSONNode Parse(string json)
		{
			return new JSONNode(JToken.Parse(json));
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(m_token is JObject ? m_token[key] : null); }
		}

		public static explicit operator string(JSONNode node)
		{
			return node.m_token is JValue ? node.m_token.ToString() : null;
		}
	}
}
