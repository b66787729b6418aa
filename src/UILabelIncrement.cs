using UnityEngine;

/// <summary>
/// On a UILabel: shows a number grouped with dots and followed by surfix, and counts it to a new
/// number over duration seconds.
/// </summary>
public class UILabelIncrement : MonoBehaviour
{
	public long value;
	public string surfix = string.Empty;
	public float duration = 1f;

	protected long from;
	protected long to;
	protected float elapsed;
	protected bool tweening;

	public void SetValue(long number)
	{
		tweening = false;
		value = number;
		Show();
	}

	public void SetValueText(string text)
	{
		tweening = false;
		GetComponent<UILabel>().text = text;
	}

	public void TweenValue(long to)
	{
		TweenValue(value, to);
	}

	public void TweenValue(long from, long to)
	{
		this.from = from;
		this.to = to;
		elapsed = 0f;
		tweening = true;
		value = from;
		Show();
	}

	void Update()
	{
		if (!tweening)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Min(elapsed / duration, 1f);
		value = from + (long)((to - from) * (double)t);
		tweening = t < 1f;
		Show();
	}

	void Show()
	{
		GetComponent<UILabel>().text = GameState.FormatLong(value) + surfix;
	}
}
