/*
 * Pairs a file name with its raw content bytes in a serializable holder; the constructor sets both
 * and the properties only read them.
 */
using UnityEngine;
using System;

namespace Common
{
    [System.Serializable]
	internal class SerializeFileInfo
	{
		// 文件的名字
		private string fileName;
		// 保存文件内容
		private byte[] fileBuffer;

		public SerializeFileInfo(string name, byte[] buffer)
		{
			fileName = name;
			fileBuffer = buffer;
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
		}

		public byte[] FileBuffer
		{
			get
			{
				return fileBuffer;
			}
		}
	}
}
