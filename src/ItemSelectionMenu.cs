/*
 * Keeps at most two selected powerup buttons, newest first, recolouring buttons as they enter or
 * leave the selection.
 */
using System.Collections.Generic;
using MiveRix;
using UnityEngine;
using _WildCity.Data;

public class ItemSelectionMenu : Singleton <ItemSelectionMenu>
{
    [SerializeField]
    Color _disableColor;
    [SerializeField]
    Color _enableColor;
    /// <summary>
    /// Index 0 is the newest pick and index 1 the older one; capacity matches the cap of two in
    /// SelectButton.
    /// </summary>
    List <ItemSelectionButton> _selectedButtons = new List <ItemSelectionButton>(2);

    public Color DisableColor
    {
        get
        {
            return _disableColor;
        }
    }

    public Color EnableColor
    {
        get
        {
            return _enableColor;
        }
    }

    public void Start()
    {
		UpdatePowerupSelection ();
    }

    /// <summary>
    /// Clicking a selected button deselects it. Otherwise, with two selected, the older one at
    /// index 1 is disabled and dropped before the new one goes to index 0. For example, picking A,
    /// B, C gives [A], then [B, A], then [C, B] with A disabled.
    /// </summary>
    public void SelectButton(ItemSelectionButton button)
    {
        if (_selectedButtons.Contains (button))
        {
            _selectedButtons.Remove(button);
            button.Disable ();
        } 
		else
		{
            if (_selectedButtons.Count >= 2)
            {
                _selectedButtons[1].Disable();
                _selectedButtons.RemoveAt(1);
            }
            _selectedButtons.Insert(0, button);
            button.Enable ();
        }
		UpdatePowerupSelection();
    }

	void UpdatePowerupSelection()
	{
	}
}
