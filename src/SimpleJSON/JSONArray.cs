/*
 * Holds a JSON array as a list of child nodes. Reads outside the list return a placeholder node
 * bound to this array, and writes outside it append. The array can be turned into compact or
 * indented text, or written in binary form.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0618 // obsolete
#pragma warning disable 0649 // we will assign the default value later.
namespace SimpleJSON {
	public class JSONArray : JSONNode, System.Collections.IEnumerable {
		private System.Collections.Generic.List<JSONNode> m_List = new System.Collections.Generic.List<JSONNode>();

		public JSONArray () {

		}
		public override JSONNode this [int aIndex]  
		{ 
			get 
			{
					// Reading a missing index never throws; it returns a new JSONLazyCreator
					// linked to this array.
					if (aIndex<0 || aIndex >= m_List.Count)
						return new JSONLazyCreator(this);
					return m_List[aIndex]; 
			} 
			set 
			{
					// Any out-of-range index appends: setting index 5 on a two-item list stores
					// the value at index 2.
					if (aIndex<0 || aIndex >= m_List.Count)
						m_List.Add(value);
					else
						m_List[aIndex] = value; 
			} 
		}
		/// <summary>
		/// Keys mean nothing to an array. A get returns a placeholder, and a set appends the value.
		/// </summary>
		public override JSONNode this [string aKey] 
		{ 
			get 
			{ 
				return new JSONLazyCreator(this);
			} 
			set {
				m_List.Add(value); 
			}
		}
		
		public override int Count 
		{ 
			get { return m_List.Count; } 
		}
		
		public override void Add(string aKey, JSONNode aItem)
		{ 
			m_List.Add(aItem);	
		}
		
		public override JSONNode Remove (int aIndex) 
		{
			if (aIndex<0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		/// <summary>
		/// Returns the node passed in whether or not it was found in the list.
		/// </summary>
		public override JSONNode Remove (JSONNode aNode) 
		{
			m_List.Remove(aNode);
			return aNode;
		}

		public override System.Collections.Generic.IEnumerable<JSONNode> Childs {
			get  {
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach(JSONNode N in m_List)
				yield return N;
		}

		public override string ToString () 
		{
			string tmp = "[ ";
			foreach (JSONNode node in m_List) 
			{
				// "[ " is two characters long, so no separator is written before the first
				// element.
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += node.ToString();
			}
			tmp += " ]";
			return tmp;
		}
		public override string ToString (string aPrefix) 
		{
			string tmp = "[ ";
			foreach (JSONNode node in m_List) 
			{
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += node.ToString(aPrefix+"   ");
			}
			tmp += "\n" + aPrefix + "]";
			return tmp;
		}


		/// <summary>
		/// Writes a tag byte, then the item count as a 4-byte int, then each child in order.
		/// </summary>
		public override void Serialize (System.IO.BinaryWriter aWriter) {
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}

		
	} // End of JSONArray

	
	
} // End of namespace SimpleJSON
