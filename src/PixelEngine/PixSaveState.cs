using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PixelEngine
{
	/// <summary>
	/// Small key/value store for one-time flags, kept in Documents/SaveState.xml.
	/// </summary>
	public static class PixSaveState
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath
		{
			get { return PixGameBase.SavePath("SaveState.xml"); }
		}

		/// <summary>
		/// A missing or unreadable file starts an empty store.
		/// </summary>
		public static void Load()
		{
			values.Clear();
			try
			{
				foreach (XElement entry in XElement.Load(FilePath).Elements("Value"))
					values[(string)entry.Attribute("Key")] = entry.Value;
			}
			catch (IOException) { }
			catch (System.Xml.XmlException) { }
		}

		public static void Save()
		{
			new XElement("SaveState", values.Select(v => new XElement("Value", new XAttribute("Key", v.Key), v.Value))).Save(FilePath);
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void SetBool(string key, bool value)
		{
			values[key] = value ? "true" : "false";
		}
	}
}
