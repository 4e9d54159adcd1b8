/*
 * All the defaults here make an empty value that holds no items, and subclasses override what they
 * hold. The == operator treats null and JSONLazyCreator alike. The implicit string conversions let
 * a node be read or assigned as text. Together they let code read nested keys that may be missing
 * and test the result against null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	// A JSON value. Reading an item that is not there gives a JSONLazyCreator, which compares equal to null and reads
	// as a null string; a node that is not an array reads as an empty array.
	public abstract class JSONNode
	{
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } set { Add(value); } }
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { Add(aKey, value); } }
		public virtual string Value { get { return null; } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem)
		{
			throw new System.InvalidOperationException(GetType().Name + " holds no items");
		}
		public void Add(JSONNode aItem) { Add(null, aItem); }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return null; }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual string ToString(string aPrefix) { return ToString(); }
		public virtual void Serialize(BinaryWriter aWriter)
		{
			throw new System.InvalidOperationException(GetType().Name + " has nothing to write");
		}
		public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }

		public static implicit operator JSONNode(string s) { return s == null ? null : new JSONData(s); }
		public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }
		/// <summary>
		/// The right side is an object, so node == null is true for a missing item, such as
		/// json["x"]["y"] on an empty object. Two distinct JSONData are unequal even when their
		/// text is the same.
		/// </summary>
		public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }
		static bool IsNull(object o) { return o == null || o is JSONLazyCreator; }

		protected static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
			{
				if (c == '"' || c == '\\')
					sb.Append('\\').Append(c);
				else if (c < ' ')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
