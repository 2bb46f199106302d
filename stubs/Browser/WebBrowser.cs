// Stand-in for the console's web browser: the address the game opens is printed on standard output.
using System;

namespace Browser
{
	public static class WebBrowser
	{
		public static void Open(string url)
		{
			Console.WriteLine("Browser: " + url);
		}
	}
}
