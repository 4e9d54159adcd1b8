using System.IO;

namespace SimpleJSON
{
	// A single value. A string holds its text; a literal (number, true, false, null) holds the text as written, and
	// null holds none.
	public class JSONData : JSONNode
	{
		private string m_Data;
		private bool m_Literal;

		public JSONData(string aData, bool aLiteral = false)
		{
			m_Data = aData;
			m_Literal = aLiteral;
		}
		public override string Value { get { return m_Data; } }
		public override string ToString()
		{
			return m_Literal ? (m_Data ?? "null") : "\"" + Escape(m_Data) + "\"";
		}
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data ?? string.Empty);
		}
	}
}
