using System;
using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>
	/// One input of an InputDialog: a button labelled Text that raises ButtonName; the named input
	/// (from a game pad button or the touch button) runs Action and, if CloseOnInput, closes the
	/// dialog.
	/// </summary>
	public class DialogInput
	{
		public DialogInput()
		{
			CloseOnInput = true;
		}

		public string Text { get; set; }
		public string ButtonName { get; set; }
		public Action Action { get; set; }
		public bool CloseOnInput { get; set; }

		/// <summary>Trigger when the input is released rather than when it goes down.</summary>
		public bool WaitForRelease { get; set; }
	}

	/// <summary>
	/// A centred dialog: the background nine-patch around the contents and a row of DialogButtons,
	/// one per input.
	/// </summary>
	public class InputDialog : Dock
	{
		List<DialogInput> inputs = new List<DialogInput> ();
		VerticalStack body;
		HorizontalStack buttonRow;

		public InputDialog(PixImage backgroundImage)
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			buttonRow = new HorizontalStack ()
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalPadding = PixGame.PixelScale * 2,
			};
			body = new VerticalStack ()
			{
				HorizontalPadding = PixGame.PixelScale * 4,
				VerticalPadding = PixGame.PixelScale * 2,
				Children = new List<UIElement> { buttonRow },
			};

			// The dialog's frame is opaque: what lies behind the popup doesn't show through.
			UIElementWrapper frame = backgroundImage != null ? new NinePatch (backgroundImage, backgroundImage.Width / 3, backgroundImage.Height / 3, true) : new UIElementWrapper ();
			frame.Child = body;
			Children.Add (frame);
		}

		public InputDialog(PixImage backgroundImage, UIElement contents, params DialogInput[] inputs) : this(backgroundImage)
		{
			SetContents (contents);
			foreach (DialogInput input in inputs)
				AddInput (input);
		}

		public Action CloseAction { get; set; }

		public void SetContents(UIElement contents)
		{
			body.Children.Clear ();
			body.Children.Add (contents);
			body.Children.Add (buttonRow);
		}

		public void AddInput(DialogInput input)
		{
			inputs.Add (input);
			buttonRow.Children.Add (new DialogButton (input.ButtonName, input.Text));
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput (inputManager);

			foreach (DialogInput input in inputs.ToArray ())
			{
				if (input.WaitForRelease ? inputManager.WasReleased (input.ButtonName) : inputManager.WasClicked (input.ButtonName))
				{
					if (input.Action != null)
						input.Action ();
					if (input.CloseOnInput)
					{
						Exit ();
						return;
					}
				}
			}
		}

		/// <summary>Closes the dialog: runs CloseAction (the owner removes the dialog).</summary>
		protected virtual void Exit()
		{
			if (CloseAction != null)
				CloseAction ();
		}
	}
}
