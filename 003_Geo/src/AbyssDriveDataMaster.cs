/*
 * Holds the settings of one abyss drive, copied from a control row. For drives flagged with their
 * own controls it also holds a map from combo count to the player action built from each part
 * detail row. The map is created in the constructor only when IsOriginalControl is true.
 * SetAbyssDrivePartDetail and GetActionMaster both check that flag before touching the map, so for
 * other drives details are discarded and lookups return null.
 */
using System.Collections.Generic;

using Geo.Common.Tools;



using Geo.MasterData;

/// <summary>
/// アビスドライブ用データ
/// </summary>
public class AbyssDriveDataMaster
{
	/// <summary>
	/// Null unless IsOriginalControl is true.
	/// </summary>
	private Dictionary<int,PlayerActionDataMaster> dict_abyss_drive_action;
	/// <summary>
	/// 基本アクション
	/// </summary>
	public ActionControl.AbyssDriveBaseActions	BasicAction{ get; private set; }

	/// <summary>
	/// 開始時のカウント
	/// </summary>
	public int	StartCount{ get; private set; }

	/// <summary>
	/// 独自の操作アクションが有るか
	/// </summary>
	public bool	IsOriginalControl{ get; private set; }

	/// <summary>
	/// 入力種別
	/// </summary>
	public ActionControl.AbyssDriveInputType	InputType{ get; private set; }

	/// <summary>
	/// ヒットエフェクト名
	/// </summary>
	public string	HitEffectName{ get; private set; }

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbyssDriveDataMaster( AbyssDriveControlData _data )
	{
		this.BasicAction = _data.BaseAction;
		this.StartCount = _data.StartCount;
		this.IsOriginalControl = _data.IsOriginalAction;
		this.InputType = _data.InputType;
		this.HitEffectName = _data.HitEffectName;

		if( this.IsOriginalControl )
		{//特殊操作が実行されるアビスドライブは
			this.dict_abyss_drive_action = new Dictionary<int,PlayerActionDataMaster>();
		}
	}

	/// <summary>
	/// 独自アクションを内部に追加する
	/// </summary>
	public void SetAbyssDrivePartDetail( int _combo_count, AbyssDrivePartDetail _action_data )
	{
		if( !this.IsOriginalControl )
		{//独自の操作が無い設定の場合は過剰にデータロードしないように
			return;
		}

		// The first detail for a combo count wins; for example, of two rows with combo count 3
		// only the earlier one is kept.
		if( this.dict_abyss_drive_action.ContainsKey( _combo_count ) )
		{//既に該当コンボ数のアクションが入っている場合は上書きしない
			return;
		}
		this.dict_abyss_drive_action.Add( _combo_count, new PlayerActionDataMaster( _action_data ) );
	}
	
	/// <summary>
	///独自の操作中の場合の入力マスターを指定のキーで取得
	/// </summary>
	public PlayerActionDataMaster	GetActionMaster( int _combo_count )
	{
		if( !this.IsOriginalControl )
		{//独自の操作では無い場合はなにも返さない
			return null;
		}
		if( !this.dict_abyss_drive_action.ContainsKey( _combo_count ) )
		{//該当コンボ数でのアクションは存在していない
			return null;
		}
		return this.dict_abyss_drive_action[ _combo_count ];
	}
}
