/*
 * Toggle button for one powerup: clicks go to ItemSelectionMenu, which decides selection and calls
 * Enable or Disable to recolour it.
 */
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

public class ItemSelectionButton : MonoBehaviour
{
	Button _button;
	public PowerupType PowerupType;

	void Start ()
	{
		_button = GetComponent <Button>();
		SetColor (MiveRix.Singleton <ItemSelectionMenu>.Instance.DisableColor);
		_button.onClick.AddListener (ButtonClicked);
	}

	void ButtonClicked ()
	{
		MiveRix.Singleton <ItemSelectionMenu>.Instance.SelectButton (this);
	}

	public void Enable ()
	{
		SetColor (MiveRix.Singleton <ItemSelectionMenu>.Instance.EnableColor);
	}

	public void Disable ()
	{
		SetColor (MiveRix.Singleton <ItemSelectionMenu>.Instance.DisableColor);
	}

	/// <summary>
	/// Normal, highlighted and disabled colours are set alike, so the button shows c whether
	/// hovered or not interactable.
	/// </summary>
	void SetColor(Color c)
	{
		ColorBlock cb = _button.colors;
		cb.normalColor = c;
		cb.highlightedColor = c;
		cb.disabledColor = c;
		_button.colors = cb;
	}
}
