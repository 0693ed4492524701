using System.IO;

namespace Cross
{
	/// <summary>
	/// File helpers.
	/// </summary>
	public static class FileCustom
	{
		/// <summary>
		/// Creates (or empties) the file and its folder; null when that fails.
		/// </summary>
		public static FileStream Create(string path)
		{
			try
			{
				string directory = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}
				return File.Create(path);
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log("FileCustom.Create failed : " + path + " : " + e.Message);
				return null;
			}
		}
	}
}
