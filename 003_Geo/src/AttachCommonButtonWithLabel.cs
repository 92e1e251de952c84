/*
 * Inspector-serializable pairing of a CommonButton with its AttachLabel.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttachCommonButtonWithLabel
{
	[SerializeField]	public CommonButton Button;
	[SerializeField]	public AttachLabel Label;
}
