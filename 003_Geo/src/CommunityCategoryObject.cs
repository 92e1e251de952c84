using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button in the community menu; shows its label and a badge with the NEW! count.
/// </summary>
public class CommunityCategoryObject : MonoBehaviour, ICommunityCategoryObject
{
	[SerializeField]
	private CommunityChildMenuType	menu_type;				// メニュータイプ
	[SerializeField]
	private Text					button_text;			// 説明テキスト
	[SerializeField]
	private GameObject				new_count_object;		// NEW!の数
	[SerializeField]
	private Text					new_count_text;			// NEW!の数

	/// <summary>
	/// メニュータイプ
	/// </summary>
	public CommunityChildMenuType menuType { get { return this.menu_type; } }
	/// <summary>
	/// オブジェクトの名前
	/// </summary>
	public string objectName { get { return this.gameObject.name; } }
	/// <summary>
	/// NEW件数
	/// </summary>
	public int newCount { get; private set; }
	
	/// <summary>
	/// ボタンの説明テキストの変更
	/// </summary>
	/// <param name="_text">変更したいテキスト</param>
	public void SetButtonText( string _text )
	{
		button_text.text	= _text;
	}
	/// <summary>
	/// NEW!数をセット
	/// </summary>
	/// <param name="_count">NEW数</param>
	public void SetNewCount( int _count )
	{
		// Without both badge references the count is not recorded either, so newCount keeps its
		// old value.
		if( null == new_count_object || null == new_count_text ) return;

		this.newCount		= _count;

		// Zero or negative hides the badge; the text is still updated.
		bool new_count_active = (0 < _count)? true : false;
		new_count_object.SetActive( new_count_active );
		new_count_text.text	= _count.ToString();

	}
}
