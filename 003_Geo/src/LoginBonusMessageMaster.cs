/*
 * Holds one login bonus message. Its display window and type come from the first source row, and
 * each source row becomes an Element; DrawElement returns one of those Elements at random.
 */
using UnityEngine;

public class LoginBonusMessageMaster
{
	////////////////////////////////////////////////////////////
	
	public enum MessageType
	{
		Default = 0,	// 通常メッセージ.
		VIP = 1,		// VIP用メッセージ.
		Event = 2,		// イベント用メッセージ.
	}
	
	////////////////////////////////////////////////////////////
	// データ要素.
	
	public class Element
	{
		public string	textBegin;				// ログインボーナス開始前のメッセージ.
		public string	textEnd;				// ログインボーナス終了後のメッセージ.
		
		public int		character_name_id;		// キャラ名ID.
		public int		character_image_id;		// キャラ画像ID.
		public int		voice_id;				// ボイスID.

		/// <summary>
		/// Matches the two-character sequence of a backslash followed by n as it is written in the
		/// data, not a real newline.
		/// </summary>
		private readonly string[] SPLIT_SYMBOL = new string[] { @"\n" };
		
		public Element(Geo.MasterData.LoginBonusMessage _master)
		{
			this.textBegin = this.fix_line_breaks(_master.TextBegin);
			this.textEnd = this.fix_line_breaks(_master.TextEnd);
			
			this.character_name_id = _master.CharacterNameId;
			this.character_image_id = _master.CharacterImageId;
			
			this.voice_id = _master.Voice;
		}
		
		// 改行を戻す.

		private string fix_line_breaks(string _src)
		{
			string str = string.Empty;
			
			string[] tokens = _src.Split(SPLIT_SYMBOL, System.StringSplitOptions.None);
			
			for (int i = 0; i < tokens.Length; ++i)
			{
				str += tokens[i];

				if (i < tokens.Length - 1)
				{
					// 改行を入れる.

					str += "\n";
				}
			}

			return str;
		}
	}
	
	////////////////////////////////////////////////////////////
	// プロパティ.
	
	public int startDate { get; private set; }				// 表示開始日.
	public int displayDays { get; private set; }			// 表示日数.
	public MessageType messageType { get; private set; }	// メッセージの種類.
	
	////////////////////////////////////////////////////////////
	// メンバ変数.
	
	private Element[]	data_elements;
	
	////////////////////////////////////////////////////////////
	// メソッド.
	
	public LoginBonusMessageMaster(Geo.MasterData.LoginBonusMessage[] _master_data)
	{
		int size = _master_data.Length;
		// An empty array leaves data_elements null and the properties at their defaults, so
		// DrawElement then returns null.
		if (size == 0)
		{
			return;
		}
		
		this.startDate = _master_data[0].StartDate;
		this.displayDays = _master_data[0].DisplayDays;
		this.messageType = (MessageType)_master_data[0].MessageType;

		this.data_elements = new Element[size];
		
		for (int i = 0; i < size; ++i)
		{
			this.data_elements[i] = new Element(_master_data[i]);
		}
	}
	
	// 要素の取得.
	
	public Element DrawElement()
	{
		if (this.data_elements == null)
		{
			return null;
		}

		// ランダムで取り出す.

		int index = UnityEngine.Random.Range(0,this.data_elements.Length);

		return this.data_elements[index];
	}
}
