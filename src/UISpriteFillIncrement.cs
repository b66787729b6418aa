using UnityEngine;

/// <summary>
/// On a UISprite: sets its fill, or moves it to a new fill over duration seconds.
/// </summary>
public class UISpriteFillIncrement : MonoBehaviour
{
	public float duration = 0.5f;

	protected float from;
	protected float to;
	protected float elapsed;
	protected bool tweening;

	public void SetValue(float fill)
	{
		tweening = false;
		GetComponent<UISprite>().fillAmount = fill;
	}

	public void TweenValue(float to)
	{
		from = GetComponent<UISprite>().fillAmount;
		this.to = to;
		elapsed = 0f;
		tweening = true;
	}

	void Update()
	{
		if (!tweening)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Min(elapsed / duration, 1f);
		GetComponent<UISprite>().fillAmount = from + (to - from) * t;
		tweening = t < 1f;
	}
}
