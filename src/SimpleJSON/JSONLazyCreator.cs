namespace SimpleJSON
{
	// What reading a missing item gives: it compares equal to null and reads as a null string. Writing an item through
	// it creates the missing object (by key) or array (by index) in its parent, once.
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Parent;
		private string m_Key;
		private JSONNode m_Made;

		public JSONLazyCreator(JSONNode aParent, string aKey = null)
		{
			m_Parent = aParent;
			m_Key = aKey;
		}
		public override void Add(string aKey, JSONNode aItem)
		{
			if (ReferenceEquals(m_Made, null))
			{
				m_Made = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
				m_Parent.Add(m_Key, m_Made);
			}
			m_Made.Add(aKey, aItem);
		}
		public override string ToString() { return "null"; }
	}
}
