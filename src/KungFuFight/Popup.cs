/*
 * Popup dialog that shows body text in an outlined nine-patch with the given inputs; on close it
 * hands itself to KungFuGame.ClosePopup.
 */
using PixelEngine;
using Sce.PlayStation.Core.Graphics;

namespace KungFuFight
{
	public class Popup : InputDialog
	{
		public Popup (string bodyText, params DialogInput[] inputs) : base (PixGame.Instance.GetImage ("PopupOutlineNinePatch"), new TextBlock (bodyText), inputs)
		{
		base.CloseAction = () =>
			{
				KungFuGame.Instance.ClosePopup (this);
			};
		}
	}
}
