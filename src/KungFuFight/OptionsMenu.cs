/*
 * Builds option-menu rows that display and edit properties of some object, looked up by name
 * through reflection. Each row pairs a name label with a value area. Subclasses read the named
 * property, change it on left, right or select input, write it back, and then call UpdateBinding
 * to refresh the text shown. OptionsMenu holds the rows, moves the highlight as the selection
 * changes, maps taps to rows and pops the game state on back.
 */
using PixelEngine;
using System;
using System.Collections.Generic;

namespace KungFuFight
{
    /// <summary>
    /// The base row puts a name label on the left and an empty, centred value stack beside it;
    /// subclasses add their value controls to valueStack.
    /// </summary>
    public class OptionsMenuItem : HorizontalStack
    {
        public static PixColor ItemHighlightColor = new PixColor(255, 255, 255, 255);

        public static PixColor TextColor = new PixColor(255, 255, 255, 255);

        /// <summary>
        /// This static is read from PixGame.Instance when the type is initialized, so the game
        /// instance must exist before any options row is first touched.
        /// </summary>
        public static PixFont Font = PixGame.Instance.DefaultFont;

        public static float ColumnWidth = PixGame.PixelScale * 50;

        protected HorizontalStack valueStack;
        private TextBlock nameTextBlock;

        protected TextTouchButton valueTextBlock;
        public TextTouchButton ValueTextBlock
        {
            get { return valueTextBlock; }
        }

        /// <summary>
        /// The property can only be written. It just recolours the name label and keeps no state of
        /// its own.
        /// </summary>
        public bool Selected
        {
            set
            {
                nameTextBlock.TextColor = value ? ItemHighlightColor : TextColor;
            }
        }

        public OptionsMenuItem(string name)
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalPadding = PixGame.PixelScale;

            nameTextBlock = new TextBlock(name);
            nameTextBlock.TextColor = TextColor;
            nameTextBlock.Font = Font;
            nameTextBlock.HorizontalPadding = PixGame.PixelScale * 10;
            nameTextBlock.VerticalAlignment = EVerticalAlignment.Center;
            Children.Add(nameTextBlock);

            valueStack = new HorizontalStack();
            valueStack.HorizontalAlignment = EHorizontalAlignment.Center;
            valueStack.VerticalAlignment = EVerticalAlignment.Center;
            valueStack.Greedy = true;
            Children.Add(valueStack);
        }

        /// <summary>
        /// The base version does nothing, so a row with no bound property, such as an action row,
        /// is unaffected when OptionsMenu.UpdateBindings calls it.
        /// </summary>
        public virtual void UpdateBinding()
        {
        }
    }

    public class ActionOptionsMenuItem : OptionsMenuItem
    {
        private Action action;
        public ActionOptionsMenuItem(string text, Action action) : base(text)
        {
            this.action = action;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            // The delegate runs each time MenuSelect is clicked while this row receives input.
            if (inputManager.WasClicked("MenuSelect"))
            {
                action();
            }
        }
    }

    public class EnumerationOptionsMenuItem : OptionsMenuItem
    {
        /// <summary>
        /// srcObject, property and values together bind the row: the int property on srcObject is
        /// an index into values.
        /// </summary>
        private object srcObject;
        private string property;
        private string[] values;

        public EnumerationOptionsMenuItem(string name, object srcObject, string property, string[] values) : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            this.values = values;

            valueTextBlock = new TextTouchButton("MenuSelect", "Blah");
            valueTextBlock.VerticalAlignment = EVerticalAlignment.Center;
            valueTextBlock.Font = OptionsMenuItem.Font;
            valueTextBlock.TextColor = OptionsMenuItem.TextColor;
            valueStack.Children.Add(valueTextBlock);

            // Calling UpdateBinding here makes the button text show the property's current value
            // from the moment the row is built.
            UpdateBinding();
        }

        public int GetValue()
        {
            // Every call looks the property up by name on the object's runtime type. It must be a
            // public int property, because the boxed result is unboxed with an (int) cast.
            return (int)srcObject.GetType().GetProperty(property).GetValue(srcObject, null); 
        }

        public void SetValue(int value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            // The property is written first and the text refreshed afterwards, so the display
            // shows what was stored.
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            // The stored int must lie from 0 to values.Length - 1; for example, with values
            // {"Off","Low","High"} a stored 2 shows "High".
            ValueTextBlock.Text = values[GetValue()];
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasClicked("MenuRight") || inputManager.WasClicked("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Stepping forward wraps: with three values, 2 + 1 gives 3, which equals Length,
                // so 0 is stored.
                int value = GetValue() + 1;
                if (value == values.Length)
                    value = 0;
                SetValue(value);
            }
            else if (inputManager.WasClicked("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Stepping back wraps the other way: 0 - 1 gives -1, which becomes Length - 1, for
                // example 2 with three values.
                int value = GetValue() - 1;
                if (value < 0)
                    value = values.Length - 1;
                SetValue(value);
            }
        }
    }

    /// <summary>
    /// Toggles a bool property. falseText is shown for false and trueText for true, after invert is
    /// applied, so with invert set a true property shows falseText.
    /// </summary>
    public class BooleanOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;

        private bool invert;
        private string falseText;
        private string trueText;

        public BooleanOptionsMenuItem(string name, object srcObject, string property, string falseText, string trueText, bool invert) : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            this.falseText = falseText;
            this.trueText = trueText;
            this.invert = invert;

            valueTextBlock = new TextTouchButton("MenuSelect", "Blah");
            valueTextBlock.VerticalAlignment = EVerticalAlignment.Center;
            valueTextBlock.Font = OptionsMenuItem.Font;
            valueTextBlock.TextColor = OptionsMenuItem.TextColor;
            valueStack.Children.Add(valueTextBlock);

            UpdateBinding();
        }

        public bool GetValue()
        {
            // The property must be a public bool, because the value is unboxed with a (bool) cast.
            return (bool)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(bool value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            // invert changes only which text is shown; the stored value is never inverted, and
            // HandleInput toggles the raw value.
            bool value = GetValue();
            if(invert)
            {
                value = !value;
            }
            if(value)
            {
                ValueTextBlock.Text = trueText;
            }
            else
            {
                ValueTextBlock.Text = falseText;
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            // Left, right and select all do the same thing: flip the stored bool.
            if (inputManager.WasClicked("MenuLeft") || inputManager.WasClicked("MenuRight") || inputManager.WasClicked("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                SetValue(!GetValue());
            }
        }
    }

    public class PercentOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;

        public PercentOptionsMenuItem(string name, object srcObject, string property) : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;

            // The "Down" and "Up" buttons sit on either side of the value text and carry the
            // MenuLeft and MenuRight names that HandleInput checks.
            valueStack.Children.Add(new TextTouchButton("MenuLeft", "Down"));
            valueTextBlock = new TextTouchButton("MenuSelect", "Blah");
            valueTextBlock.VerticalAlignment = EVerticalAlignment.Center;
            valueTextBlock.Font = OptionsMenuItem.Font;
            valueTextBlock.TextColor = OptionsMenuItem.TextColor;
            valueStack.Children.Add(valueTextBlock);
            valueStack.Children.Add(new TextTouchButton("MenuRight", "Up"));

            UpdateBinding();
        }

        public float GetValue()
        {
            // The property must be a public float, since the value is unboxed with a (float) cast;
            // the display code below treats 0 to 1 as 0% to 100%.
            return (float)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(float value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            float value = GetValue();
            // The value is scaled to whole percent; 0.35 shows "35%". Math.Round rounds halves to
            // even by default, so 0.125 gives 12.5, which shows as "12%".
            ValueTextBlock.Text = ((int)Math.Round(value * 100)).ToString() + "%";
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasClicked("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Clamping keeps the value in range: 0.05 minus 0.1 stores 0.
                SetValue(PixUtil.Clamp(GetValue() - 0.1f, 0, 1));
            }
            else if (inputManager.WasClicked("MenuRight"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                // Stepping up is clamped as well, so 0.95 + 0.1 stores 1 and shows "100%".
                SetValue(PixUtil.Clamp(GetValue() + 0.1f, 0, 1));
            }
        }
    }

    public class OptionsMenu : UIMenu
    {
        public OptionsMenu()
        {
        }

        public OptionsMenu(List<OptionsMenuItem> menuItems)
        {
            // The items are passed on to SetMenuItems, which fills the menu and highlights the
            // first row.
            SetMenuItems(menuItems);
        }

        public void SetMenuItems(List<OptionsMenuItem> menuItems)
        {
            // Clearing first makes the call replace any earlier rows rather than add to them.
            Children.Clear();
            foreach (var menuItem in menuItems)
            {
                Children.Add(menuItem);
            }
            ((OptionsMenuItem)Children[0]).Selected = true;
        }

        public void UpdateBindings()
        {
            // The loop casts every child to OptionsMenuItem, so the menu must hold only rows of
            // that type. Calling this refreshes all displayed values after the bound properties
            // change elsewhere.
            foreach (OptionsMenuItem menuItem in Children)
            {
                menuItem.UpdateBinding();
            }
        }

        public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
            base.SelectionChanged(oldIndex, newIndex, userInitiated);
            // The move sound plays only for a selection change the user made that actually lands
            // on a different row.
            if (userInitiated && (oldIndex != newIndex))
            {
                PixGame.Instance.PlaySound("MenuMove");
            }
            ((OptionsMenuItem)Children[oldIndex]).Selected = false;
            ((OptionsMenuItem)Children[newIndex]).Selected = true;
        }

        /// <summary>
        /// A tap on a row writes the inherited selectedIndex directly, before the base handler
        /// runs, so the base sees the tapped row as already selected. A tap outside every row
        /// leaves the index unchanged.
        /// </summary>
        public override bool HandleGesture(PixGesture gesture)
        {
            if (gesture.GestureType == EPixGestureType.Tap)
            {
                var foundItem = FindChildContainingPoint(gesture.Position);
                if (foundItem != null)
                {
                    selectedIndex = children.IndexOf(foundItem);
                }
            }

            return base.HandleGesture(gesture);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            // MenuBack plays the move sound and pops the current game state.
            if (inputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                PixGame.Instance.PopGameState();
            }
        }
    }
}
