/*
 * A centred text button that wraps a TextTouchButton. When the button is released, it plays
 * MenuSelect and then runs the action passed in.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class MenuTextButton : UIElementWrapper
    {
        System.Action selectAction;
        /// <summary>
        /// The pressed value works as a per-frame flag. DrawContents compares it with the previous
        /// frame's value and then clears it.
        /// </summary>
        bool pressed = false;
        bool lastPressed = false;

        /// <summary>
        /// selectAction is called without a null check, so callers must pass a non-null action.
        /// </summary>
        public MenuTextButton(string text, System.Action selectAction)
        {
            this.selectAction = selectAction;
            HorizontalAlignment = EHorizontalAlignment.Center;
            Child = new TextTouchButton("Blah", text) {
                Font = PixGame.Instance.GetFont("Small"),
                ReleaseAction = Clicked,
                VerticalPadding = PixGame.PixelScale * 2,
                HorizontalAlignment = EHorizontalAlignment.Center
            };
        }

        private void Clicked()
        {
            PixGame.Instance.PlaySound("MenuSelect");
            selectAction();
        }

        /// <summary>
        /// The background is changed only on a frame where pressed differs from the previous frame.
        /// Because pressed is reset after each draw, it must be set again before every draw for the
        /// highlight to stay.
        /// </summary>
        protected override void DrawContents()
        {
            if (pressed != lastPressed)
            {
                Child.BackgroundColor = (pressed ? (new PixColor(100, 100, 100, 100)) : PixColor.Transparent);
            }
            lastPressed = pressed;
            pressed = false;
            base.DrawContents();
        }
    }
}
