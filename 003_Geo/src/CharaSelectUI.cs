/*
 * Holds the character select window's parts and texts as serialized references, assigned in the
 * Inspector, so other code can reach them through one component.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharaSelectUI : MonoBehaviour
{
	[SerializeField]
	[Header( "パーツオブジェクト" )]
	public GameObject			 Root;					//ウィンドウ親オブジェづくと
	[SerializeField]
	public GameObject			 SelectWindow;			//選択しウィンドウオブジェクト
	[SerializeField]
	public PopUpWindow MessageWindow;			//選択肢システムメッセージウィンドウ
	[SerializeField]
	public SlideWindow CharaDataWindow;			//キャラクターデータ表示ウィンドウ
	[SerializeField]
	public GameObject			 StatusWindow;			//パラメータ表示ウィンドウオブジェクト
	[SerializeField]
	public GameObject			 EquipWindow;			//装備情報表ウィンドウオブジェクト
	[SerializeField]
	public OrbTextUI			 OrbText;				//オーブ数

	[SerializeField]
	[Header( "テキスト類" )]
	public Text					TextTitle;				//装備名	画面の中心より右、上
	[SerializeField]
	public Text					TextMessageWindow;		//システムメッセージテキスト
}
