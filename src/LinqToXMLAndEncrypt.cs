using System.IO;
using System.Xml.Linq;
using UnityEngine;
using Encryption;

// Reads the XML file dataPath/myXML.xml, stored plain or DES-encrypted as MD5.EncryptString writes it.
public class LinqToXMLAndEncrypt
{
	// The document as indented text, or an empty string when the file is missing or does not read.
	public static string LoadXMLForString(bool isDecrypt)
	{
		string path = Application.dataPath + "/myXML.xml";
		try
		{
			string text = File.ReadAllText(path);
			if (isDecrypt)
				text = new MD5().DecryptString(text.Trim(), MD5.GetICMkey());
			return XDocument.Parse(text).ToString();
		}
		catch (System.Exception e)
		{
			Debug.LogError("LoadXMLForString " + path + ": " + e.Message);
			return string.Empty;
		}
	}
}
