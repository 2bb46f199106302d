using System.Collections.Generic;
using System.Xml.Serialization;

namespace PixelEngine
{
	/// <summary>
	/// The images of one texture folder (its ImageManifest.xml):
	/// &lt;ImageManifest&gt;&lt;Images&gt;&lt;Image Name="HeroRun" File="HeroRun.png" /&gt;&lt;/Images&gt;&lt;/ImageManifest&gt;
	/// </summary>
	[XmlRoot("ImageManifest")]
	public class ImageManifest
	{
		[XmlArray("Images")]
		[XmlArrayItem("Image")]
		public List<ImageManifestEntry> Images { get; set; } = new List<ImageManifestEntry>();
	}

	public class ImageManifestEntry
	{
		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>File name relative to the manifest's folder.</summary>
		[XmlAttribute]
		public string File { get; set; }
	}
}
