/*
 * Lets a UI event open a given URL through Application.OpenURL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }
}
