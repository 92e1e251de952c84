/*
 * Inspector-assigned parts of one orb display, namely background, images, text, button and
 * visibility root, which OrbText reads and toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbTextUI : MonoBehaviour
{
	[HeaderAttribute("パーツオブジェクト")]
	[SerializeField]
	public GameObject Background;

	[SerializeField]
	public GameObject Image;

	[SerializeField]
	public GameObject ErrorImage;

	[SerializeField]
	public Text Text;

	[SerializeField]
	public CommonButton Button;

	[SerializeField]
	public GameObject Visible;
}
