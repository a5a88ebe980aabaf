using System;
using UnityEngine;
using UnityEngine.UI;

// A message box with up to two buttons; it is destroyed by either.
public class Dialogue : MonoBehaviour
{
	public Text titleText;
	public Text descText;
	public Image image;
	public Button[] buttons;
	public Text[] buttonTexts;

	Action<int> onButton;
	Action onClose;

	// A null button text hides that button; onClose runs after onButton, once the dialogue is gone; popSound plays on opening.
	public void Init(string title, Sprite sprite, string desc, string button0, string button1, Action<int> onButton, Action onClose, string popSound)
	{
		this.onButton = onButton;
		this.onClose = onClose;
		titleText.text = title;
		descText.text = desc;
		image.sprite = sprite;
		image.gameObject.SetActive(sprite != null);
		string[] labels = { button0, button1 };
		for(int i = 0; i < labels.Length; i++)
		{
			buttons[i].gameObject.SetActive(labels[i] != null);
			buttonTexts[i].text = labels[i];
		}
		if(!string.IsNullOrEmpty(popSound))
			DCUtility.soundPopAtOrigin(popSound, false);
	}

	public void ButtonAct(int num)
	{
		if(onButton != null)
			onButton(num);
		Destroy(gameObject);
		if(onClose != null)
			onClose();
	}
}
