using UnityEngine;
using UnityEngine.UI;

// A gauge with its value written beside it.
public class DCFillLabel : MonoBehaviour
{
	public float maxVal = 100f;
	public Image fill;
	public Text label;

	public void Init(float value)
	{
		if(fill != null)
			fill.fillAmount = maxVal > 0f ? Mathf.Clamp01(value / maxVal) : 0f;
		if(label != null)
			label.text = string.Format("{0:0}", value);
	}
}
