/*
 * Serializable label whose text is looked up by category and id only when LabelSetting is called.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachLabel
{
	[SerializeField]	public Text LabelText;
	[SerializeField]	public WordsAndTextCategory Category;
	[SerializeField]	public int TextId;

	public void LabelSetting()
	{
		LabelText.text = Singleton<TextDataManager>.Instance.GetCategorizeTextData( Category, TextId );
	}
}
