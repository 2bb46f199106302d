using System;
using System.IO;

namespace PixelEngine
{
	public partial class PixGameBase
	{
		/// <summary>
		/// Saves live in the console's writable folder: Documents/ beside the program, made when first asked.
		/// </summary>
		public bool StorageIsAvailable
		{
			get { return Directory.CreateDirectory(DocumentsFolder).Exists; }
		}

		static string DocumentsFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Documents"); }
		}

		internal static string SavePath(string fileName)
		{
			Directory.CreateDirectory(DocumentsFolder);
			return Path.Combine(DocumentsFolder, fileName);
		}
	}
}
