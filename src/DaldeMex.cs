using UnityEngine;

/// <summary>
/// Type of TutorialManager's serialized in-game powerup button field; nothing reads it.
/// </summary>
public class DaldeMex : MonoBehaviour
{
}
