/// <summary>
/// Holds one party's recruitment entry, copying the fields of an IPartyInfo once in the constructor
/// so they stay read-only afterwards, with two conversions on the way in.
/// </summary>
public class PartyListData
{
	///--------------------------------------------------------------------
	/// ローカル変数
	///--------------------------------------------------------------------
	private readonly string COMMENT_QUICK_MATCHING = "QuickMatching";


	///--------------------------------------------------------------------
	/// 外部公開プロパティ
	///--------------------------------------------------------------------
	public string			PlayerName     { get; private set; }	// プレイヤー名
	public int				ServerId       { get; private set; }	// サーバー名
	public int				PlayerId       { get; private set; }	// プレイヤーID
	public string			Comment        { get; private set; }	// コメント
	public bool				Password       { get; private set; }	// パスワードがあるか？
	public int				MemberNum      { get; private set; } // 現在編成数
	public int				MaxMemberNum   { get; private set; } // 最大編成数
	public int				LeaderLevel    { get; private set; } // リーダーレベル
	public int				LeaderSkill    { get; private set; } // リーダースキルID
	public int				MinimumLevel   { get; private set; } // 最低レベル制限
	public PartyManager.Purpose 		Purpose		  { get; private set; } // 募集目的

	public PartyListData( Geo.Common.GameParameter.IPartyInfo _party_info )
	{
		this.PlayerId		= _party_info.PlayerId;
		PlayerName		= _party_info.PlayerName;
		Comment			= _party_info.Comment;
		if (Comment == this.COMMENT_QUICK_MATCHING)
		{
			Comment = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuQuickMatchingComment);
		}
		Password		= _party_info.Password;
		ServerId		= _party_info.ServerId;
		MemberNum		= _party_info.MemberNum;
		MaxMemberNum	= _party_info.MaxMemberNum;
		LeaderLevel		= _party_info.LeaderLevel;
		MinimumLevel	= _party_info.MinimumLevel;
		LeaderSkill		= _party_info.LeaderSkill;
		// Intention is cast straight to PartyManager.Purpose, so each number maps to the Purpose
		// member with the same value.
		Purpose			= (PartyManager.Purpose)_party_info.Intention;
	}
}
