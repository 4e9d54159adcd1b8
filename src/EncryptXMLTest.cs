using UnityEngine;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System;



public class EncryptXMLTest : MonoBehaviour {
	
	
	/// <summary>
	/// xpath is set in Start but is not read in this class.
	/// </summary>
	private static string xpath,tempMD5;
	
	
	void Start () {
		
		xpath = Application.dataPath + "/myXML.xml";
		
		NGUIDebug.Log(LinqToXMLAndEncrypt.LoadXMLForString(true));
		
		
	}
	
	
	void Update () {
		
	}
	
	
	
	//计算文件内容的Md5哈希....
	public static string getFileHash(string filePath)
	{
		try{
			
			// Opened for reading only. Only FileNotFoundException is caught, so other IO errors propagate.
			FileStream fsread = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			
			// The cast limits files to 2 GB. A single Read may return fewer bytes than requested.
			int fileLength =(int) fsread.Length;
			
			Byte[] filebytes = new Byte[fileLength];
			
			fsread.Read(filebytes,0,fileLength);
			
			fsread.Close();
			
			System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			
			Byte[] _bytes = Md5.ComputeHash(filebytes);
			
			string _strHas = string.Empty;
			foreach(Byte N in _bytes)
			{
				// Two hex digits a byte, so 0x0A becomes "0a": the standard 32-character MD5 hex.
				_strHas+=N.ToString("x2");
			}
			
			return _strHas;
			
			
		}catch(FileNotFoundException ee)
		{
			System.Console.WriteLine(ee.Message);
			
			return string.Empty;
		}
		
	}
	
}
