// Stand-in for the PSM SDK's Sce.PlayStation.Core.Graphics. The game only names Color (an unused alias in
// AppMain.cs), so nothing else is declared here (XNA's types keep their names in the files that import both).
namespace Sce.PlayStation.Core.Graphics
{
	public struct Color
	{
	}
}
