/*
 * Holds a menu tab button's toggle, label and icon references for other code to set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTabButton : MonoBehaviour
{
    public Toggle     Toggle;
    public Text       Text;
    public RectTransform IconRectTransform;
    public Image      Icon;
}
