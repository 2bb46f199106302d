/*
 * Builds the trophy room screen: a grid of TrophyElement tiles in two rows, then a name line and a
 * description line for the selected tile. The selection is an index into trophyElements. Arrow
 * input, tile clicks and Update all change it through SelectIndex, which wraps the index, rewrites
 * the text through UpdateSelected and asks the user interface for a layout pass. Update also
 * passes the frame time to each tile so its images follow changes to its trophy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;

namespace KungFuFight
{
    public class TrophyDisplay : VerticalStack
    {
        int rows;
        int columns;
        TextBlock trophyName, trophyDesc;
        /// <summary>
        /// Tiles are stored row by row, so a tile's index equals its trophy's index in the
        /// constructor's list; stepping by columns relies on this.
        /// </summary>
        List<TrophyElement> trophyElements = new List<TrophyElement>();
        int selectedIndex = 0;
        TrophyElement selectedElement = null;

        public TrophyDisplay(List<Trophy> trophies)
        {
            this.HorizontalAlignment = EHorizontalAlignment.Center;
            this.VerticalAlignment = EVerticalAlignment.Middle;

            this.rows = 2;
            // Columns are rounded up so that two rows hold every trophy: 7 trophies give
            // Ceiling(3.5) = 4 columns, so the first row holds 4 and the second holds 3.
            this.columns = (int)Math.Ceiling((float)trophies.Count / rows);

            HorizontalStack hStack;
            TrophyElement trophyElement;
            int trophyIdx = 0;
            for (int r = 0; r < rows; r++)
            {
                //build rows
                hStack = new HorizontalStack()
                {
                    HorizontalAlignment = EHorizontalAlignment.Center
                };

                // trophyIdx carries on across rows rather than restarting, and the break ends the
                // last row early when the list runs out.
                for (int c = 0; c < columns; c++, trophyIdx++)
                {
                    //break if need be
                    if (trophyIdx == trophies.Count)
                        break;
                    
                    //build columns
                    trophyElements.Add(trophyElement = new TrophyElement(trophies[trophyIdx]));
                    hStack.Children.Add(trophyElement);
                    trophyElement.ClickAction = this.TrophyClicked;
                }
                    
                //add row
                this.Children.Add(hStack);
            }

            this.Children.Add(trophyName = new TextBlock()
            {
                Font = PixGame.Instance.GetFont(Trophy.Font),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalPadding = PixGame.PixelScale,
                TextColor = new PixColor(255, 255, 0, 255)
            });

            this.Children.Add(trophyDesc = new TextBlock()
            {
                Font = PixGame.Instance.GetFont(Trophy.Font),
                HorizontalAlignment = EHorizontalAlignment.Center,
                Height = PixGame.PixelScale * 6
            });

            // At least one trophy is needed here, because UpdateSelected reads trophyElements[0].
            this.UpdateSelected();
        }

        void TrophyClicked(UIElement element)
        {
            //play a sound
            PixGame.Instance.PlaySound("MenuMove");
            TrophyElement te = (TrophyElement)element;
            // The clicked tile's position in the list becomes the new selection.
            this.SelectIndex(trophyElements.IndexOf(te));
        }

        public void Update(float secondsElapsed)
        {
            //update each trophy element
            foreach (TrophyElement t in trophyElements)
            {
                t.Update(secondsElapsed);
            }

            //select index
            this.SelectIndex(0);
        }

        /// <summary>
        /// Clears the highlight on the previous tile first, so only one tile shows the selected
        /// frame. A locked trophy's name and description are replaced by fixed text. An unlocked
        /// trophy shows its name with an awarded or not-yet-awarded suffix.
        /// </summary>
        private void UpdateSelected()
        {
            //deselect old trophy
            if (selectedElement != null)
                selectedElement.Selected = false;
                
            //update trophy
            selectedElement = trophyElements[selectedIndex];
            Trophy selectedTrophy = selectedElement.Trophy;
            if (selectedTrophy.Unlocked)
            {
                if (selectedTrophy.Awarded)
                    this.trophyName.Text = selectedTrophy.Name + " (Awarded!)";
                else
                    this.trophyName.Text = selectedTrophy.Name + " (Not Yet Awarded)";

                this.trophyDesc.Text = selectedTrophy.Description;
            }
            else
            {
                this.trophyName.Text = "Locked";
                this.trophyDesc.Text = "This trophy has not yet been discovered.\nExperiment and try to unlock it.";
            }

            //select new trophy
            selectedElement.Selected = true; 
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasClicked("MenuBack")) { PixGame.Instance.PlaySound("MenuMove"); PixGame.Instance.PopGameState(); PixGameBase.InputManager.ClearPressed(); }
            if (inputManager.WasClicked("MenuRight"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                this.SelectIndex(selectedIndex + 1);
            }
            else if (inputManager.WasClicked("MenuLeft"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                this.SelectIndex(selectedIndex - 1);
            }
            else if (inputManager.WasClicked("MenuUp"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                // Stepping by the column count moves one row up or down, and SelectIndex wraps the
                // result: with 5 trophies (3 columns), Up from index 1 gives -2, which wraps to 3.
                this.SelectIndex(selectedIndex - columns);
            }
            else if (inputManager.WasClicked("MenuDown"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                this.SelectIndex(selectedIndex + columns);
            }
        }

        /// <summary>
        /// Wraps by one list length in either direction: with 5 tiles, 5 becomes 0 and -1 becomes
        /// 4, and Down from index 4 gives 7, which becomes 2.
        /// </summary>
        public void SelectIndex(int index)
        {
            if (index >= trophyElements.Count)
                index -= trophyElements.Count;
            if (index < 0)
                index += trophyElements.Count;

            this.selectedIndex = index;
            this.UpdateSelected();
            // The name and description text may have changed length, so a new layout is requested.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
