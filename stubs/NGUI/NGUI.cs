// Stand-in for the NGUI UI plug-in: its widgets as plain data, nothing is rendered.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public string defaultText = "";
	public UILabel label;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public Color defaultColor = Color.white;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	public void UpdateColor(bool instant)
	{
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public UIAtlas atlas;
	public int width;
	public float fillAmount = 1f;
	public Color color = Color.white;

	/// <summary>
	/// Empty here; NGUI resizes the sprite to its atlas sprite's pixel size.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public float fillAmount = 1f;
}

public class UIGrid : MonoBehaviour
{
	/// <summary>
	/// Does nothing in this stub, unlike NGUI, which lays the grid's children out again.
	/// </summary>
	public void Reposition()
	{
	}
}

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
	}
}

public class UIPanel : MonoBehaviour
{
}

public class UISpriteAnimation : MonoBehaviour
{
	public void Play()
	{
	}
}

public static class NGUITools
{
	// Logs the clip; there is no audio output, so no AudioSource is returned.
	public static AudioSource PlaySound(AudioClip clip)
	{
		Debug.Log("PlaySound " + (clip == null ? "null" : clip.name));
		return null;
	}
}
