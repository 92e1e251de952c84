/*
 * Collects what the menu shows for one mission. The constructor copies the id, clear rank and new
 * flag from a MissionEnableData and looks up the rest by that id in MissionDataManager and
 * FieldDataManager. A null MissionEnableData leaves an object with default values and missionID 0.
 * GetEnemyText and GetRewards query MissionDataManager again on each call instead of caching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission
{
	/**
	 * ランクを10の桁で表示する値
	 */
	private const int DEGIT_CLEAR_RANK = 10;

	/**
	 * 敵名の途中で改行する文字数.
	 */
	public const int ENEMY_NAME_LINE_BREAK_LENGTH = 8;

	public int missionID;

	public Mission( MissionEnableData _mission_enable_data, bool _is_black_out_disable ){
		if( _mission_enable_data == null ){
			// 空データ
			return;
		}

		this.missionID = _mission_enable_data.missionID;
		// Every lookup below is keyed by missionID, so it must be assigned first.
		this.missionType = Singleton<MissionDataManager>.Instance.IsMissionStory( this.missionID ) ?  MissionType.STORY : MissionType.FREE;
		this.missionName = Singleton<MissionDataManager>.Instance.GetMissionName( this.missionID );
		this.staminaValue = Singleton<MissionDataManager>.Instance.GetStamina( this.missionID );
		this.fieldName = Singleton<MissionDataManager>.Instance.GetFieldName( this.missionID );
		this.missionTime = Singleton<MissionDataManager>.Instance.GetTime( this.missionID );
		this.outlineText = Singleton<MissionDataManager>.Instance.GetMissionHelpText( this.missionID );
		// The field model is resolved in two steps: mission id to field set id, then field set id
		// to model id.
		ushort fieldSetId = Singleton<MissionDataManager>.Instance.GetFieldSetId( this.missionID );
		this.fieldModelId = Singleton<FieldDataManager>.Instance.GetFieldModelId( fieldSetId );
		this.isBlackOutDisable = _is_black_out_disable;
		this.clearRank = _mission_enable_data.clearRank;
		this.isNew = _mission_enable_data.isNew;
	}

	/**
	 * ミッションの種別.
	 */
	public MissionType missionType { get; private set; }

	/**
	 * ミッションの名称.
	 */
	public string missionName { get; private set; }

	/**
	 * スタミナの値.
	 */
	public int staminaValue { get; private set; }

	/**
	 * クリアランク.
	 */
	public Geo.Common.GameParameter.MissionRank clearRank { get; private set; }

	/**
	 * 時間.
	 */
	public int missionTime { get; private set; }

	/**
	 * フィールド名.
	 */
	public string fieldName { get; private set; }

	/**
	 * ミッション概要の文字列.
	 */
	public string outlineText { get; private set; }

	/**
	 * 新規ミッションであるかどうか.
	 */
	public bool isNew { get; private set; }

	/**
	 * 遷移先フィールドモデルID.
	 */
	public FieldModelId fieldModelId { get; private set; }

	/**
	 * ブラックアウトする場合は有効にする.
	 */
	public bool isBlackOutDisable{ get; private set; }

	/**
	 * 登場する敵の名前を一つの文字列にまとめて返す.
	 * 1行に2名まで表示し、長い名前の前では改行する.
	 */
	public string GetEnemyText()
	{
		string str = string.Empty;
		int line = 0;
		foreach( var enemyId in Singleton<MissionDataManager>.Instance.GetEnemyIds( this.missionID ) )
		{
			string name = Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.Enemy, enemyId.GetSpecies() );
			// Traced with short names A, B and C: A starts the line, B joins it after the
			// separator, and C starts a new line because two names are already on it. A name of 8
			// or more characters always gets a newline before it, even when it comes first, so the
			// text then begins with a newline.
			if( ENEMY_NAME_LINE_BREAK_LENGTH <= name.Length || line >= 2 ) {
				// 長い名前か、１行に２名表示済みなら改行を入れる
				str += "\n";
				line = 0;
			}

			if( line > 0 ) {
				// 同じ行の２名目は区切りを入れる
				str += string.Format( " {0} ", Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Slash ) );
			}

			str += name;
			// After a long name, line is 1, so one short name can still follow it on the same
			// line.
			line++;
		}

		return str;
	}
	/**
	 * 報酬を一つのリストにまとめて返す.
	 */
	public IEnumerable<Reward> GetRewards()
	{
		var rewards = new List<Reward>();

		// 報酬アイテム.
		var rewardItemIds = Singleton<MissionDataManager>.Instance.GetRewardItemMasterIds( this.missionID );
		foreach( int id in rewardItemIds )
		{
			var reward = new Reward( Reward.RewardType.Item, id );
			rewards.Add( reward );
		}
		// クレジット.
		rewards.Add( new Reward( Reward.RewardType.TaldavexCredit, Singleton<MissionDataManager>.Instance.GetMoney( this.missionID ) ) );

		// Item rewards come first, in MissionDataManager's order, and the single credit reward is
		// always last.
		return rewards;
	}
}
