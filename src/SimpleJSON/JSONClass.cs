using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
	// A JSON object: items by key, in the order they were added. Adding a key already there replaces its item.
	public class JSONClass : JSONNode
	{
		private List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = IndexOf(aKey);
				return i < 0 ? new JSONLazyCreator(this, aKey) : m_Items[i].Value;
			}
			set { Add(aKey, value); }
		}
		public override int Count { get { return m_Items.Count; } }
		public override void Add(string aKey, JSONNode aItem)
		{
			int i = IndexOf(aKey);
			KeyValuePair<string, JSONNode> item = new KeyValuePair<string, JSONNode>(aKey ?? string.Empty, aItem);
			if (i < 0)
				m_Items.Add(item);
			else
				m_Items[i] = item;
		}
		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> kv in m_Items)
					yield return kv.Value;
			}
		}
		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (KeyValuePair<string, JSONNode> kv in m_Items)
				items.Add("\"" + Escape(kv.Key) + "\":" + kv.Value.ToString());
			return "{ " + string.Join(", ", items.ToArray()) + " }";
		}
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Items.Count);
			foreach (KeyValuePair<string, JSONNode> kv in m_Items)
			{
				aWriter.Write(kv.Key);
				kv.Value.Serialize(aWriter);
			}
		}

		// A null key (Add without a key) never matches, so it always appends.
		int IndexOf(string aKey)
		{
			for (int i = 0; aKey != null && i < m_Items.Count; i++)
				if (m_Items[i].Key == aKey)
					return i;
			return -1;
		}
	}
}
