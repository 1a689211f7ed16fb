/*
 * Keeps a settings toggle and its label in step with the Facebook login state, and turns user
 * changes into login or logout calls on FacebookHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using SmartLocalization;

public class FacebookSettingsToggle : MonoBehaviour
{
	bool _init;

	void Awake ()
	{
		GetComponent <Toggle>().onValueChanged.AddListener (Toggle);
	}

	void OnEnable ()
	{
		// _init makes Toggle ignore the onValueChanged event that setting isOn below can fire.
		_init = true;
		GetComponent <Toggle>().isOn = FB.IsLoggedIn;
		GetComponentInChildren <Text>().text = LanguageManager.Instance.GetTextValue (FB.IsLoggedIn ? "Menu.Button.SignOut" : "Menu.Button.SignIn");
		_init = false;
	}

	void Toggle (bool value)
	{
		if (_init)
		{
			return;
		}
		if (!value)
		{
			MiveRix.Singleton <FacebookHandler>.Instance.Logout ();
		} else
		{
			MiveRix.Singleton <FacebookHandler>.Instance.Login (false);
		}
		// The label reads FB.IsLoggedIn straight after the call, so it shows the state at that
		// moment.
		GetComponentInChildren <Text>().text = LanguageManager.Instance.GetTextValue (FB.IsLoggedIn ? "Menu.Button.SignOut" : "Menu.Button.SignIn");
	}
}
