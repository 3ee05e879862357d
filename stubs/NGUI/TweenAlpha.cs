// Stand-in for NGUI's TweenAlpha: moves the alpha of the label on its object from where it is to a
// target alpha over a duration, in its own Update.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from;
	public float to;
	public float duration;
	float elapsed;
	UILabel label;

	// Adds a TweenAlpha to the object, or reuses the one it has, and starts it from the current alpha.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.label = go.GetComponent<UILabel>();
		tween.from = tween.label.color.a;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		Color c = label.color;
		c.a = Mathf.Lerp(from, to, t);
		label.color = c;
		if (t >= 1f) enabled = false;
	}
}
