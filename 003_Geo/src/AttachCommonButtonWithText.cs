/*
 * Inspector-serializable pairing of a CommonButton with a plain UI Text element.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachCommonButtonWithText
{
	[SerializeField]	public CommonButton Button;
	[SerializeField]	public Text Text;
}
