// Stand-in for NGUI 3.x: TypewriterEffect, revealing a UILabel's text a few characters a second.
using UnityEngine;

/// <summary>
/// On enable it takes the text of the UILabel on this object and clears the label; each Update
/// then shows the first (elapsed seconds × charsPerSecond) characters until all are shown.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	protected UILabel label;
	protected string fullText = "";
	protected float elapsed;

	protected virtual void OnEnable()
	{
		label = GetComponent<UILabel>();
		fullText = (label != null) ? label.text : "";
		elapsed = 0f;
		if (label != null)
		{
			label.text = "";
		}
	}

	protected virtual void Update()
	{
		if (label == null || label.text.Length >= fullText.Length)
		{
			return;
		}
		elapsed += Time.deltaTime;
		int count = Mathf.Min(fullText.Length, Mathf.FloorToInt(elapsed * charsPerSecond));
		label.text = fullText.Substring(0, count);
	}
}
