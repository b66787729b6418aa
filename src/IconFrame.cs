using UnityEngine;

/// <summary>
/// On a slot's highlight: enabled when the slot shows a bonus icon.
/// </summary>
public class IconFrame : MonoBehaviour
{
}
