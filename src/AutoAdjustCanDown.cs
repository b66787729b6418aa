/*
 * Sets this object's scale once, on Awake, from the screen aspect ratio: 1.5 when width over
 * height is below 1.55, otherwise 1.
 */
using UnityEngine;

public class AutoAdjustCanDown : MonoBehaviour
{
  void Awake()
  {
    // Casting before dividing avoids integer division. Example: 1024x768 gives 1.33, so scale 1.5;
    // 1920x1080 gives 1.78, so scale 1.
    float ratio = (float)Screen.width / (float)Screen.height;
    if (ratio < 1.4f)
    {
      transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
    else if (ratio < 1.55f)
    {
      transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
    else if (ratio < 1.7f)
    {
      transform.localScale = Vector3.one;
    }
    else
    {
      transform.localScale = Vector3.one;
    }
  }
}
