using System.IO;

// Plain file helpers for downloaded assets. Writing a file creates its folder first.
public static class CFileFunctions
{
	// The file's bytes, or null when it cannot be read.
	public static byte[] ReadFile(string _path)
	{
		try
		{
			return File.ReadAllBytes(_path);
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	public static void CreateFile(string _fullPath, byte[] _data)
	{
		string folder = Path.GetDirectoryName(_fullPath);
		if (!string.IsNullOrEmpty(folder))
			FindFile(folder, true);
		File.WriteAllBytes(_fullPath, _data);
	}

	// Writes _folder + _name + "." + _ext; the folder ends with a slash.
	public static void CreateFile(string _folder, string _name, string _ext, byte[] _data)
	{
		CreateFile(_folder + _name + "." + _ext, _data);
	}

	// Whether the folder exists, after creating it when asked.
	public static bool FindFile(string _folder, bool _create)
	{
		if (!Directory.Exists(_folder) && _create)
			Directory.CreateDirectory(_folder);
		return Directory.Exists(_folder);
	}
}
