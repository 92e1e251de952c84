/*
 * Wraps one FieldPlayerData so UIBtlMinimap can read what a player icon needs: id, position, name,
 * visibility, facing and life state. Each property reads through the wrapped data and its
 * controller on every access instead of caching. UIBtlMinimap keeps one instance per field object
 * id. The facing angle depends on the icon type given to SetIconType.
 */
using UnityEngine;
using Geo.Common;

public class PlayerDispInfoElem
{
	private	readonly FieldPlayerData	player_data;

	public PlayerDispInfoElem(FieldPlayerData _player_data)
	{
		this.player_data = _player_data;
	}

	public bool isExistPlayerData
	{
		// Only this member checks for null player data. The others use it directly, so callers
		// check this first, as UIBtlMinimap.PlayerInfo does.
		get	{	return !(null == this.player_data);	}
	}
	public int playerId
	{
		get	{ return this.player_data.playerId;		}
	}
	public FieldObjectId fieldObjectId
	{
		get	{ return this.player_data.fieldObjectId;	}
	}
	public Vector3 Position
	{
		get { return this.player_data.playerController.Position; }
	}

	// 表示用回転Y
	public float rotateY
	{
		get
		{
			// Only own-player and party icon types report the controller's Y rotation. Every other
			// type reports 0.
			switch ( this.player_icon_type ) {
			case PlayerIconType.OwnPlayer:
			case PlayerIconType.PartyPlayer1:
			case PlayerIconType.PartyPlayer2:
			case PlayerIconType.PartyPlayer3:
				return this.player_data.playerController.rotateYAxis;
			default:
				return 0;
			}
		}
	}
	public string name
	{
		get
		{
			return this.player_data.playerName;
		}
	}

	public bool isVisible
	{
		get { return this.player_data.playerController.isVisibleRenderer; }
	}

	private	PlayerIconType	player_icon_type;
	public	void SetIconType( PlayerIconType _player_icon_type )
	{
		this.player_icon_type = _player_icon_type;
	}

	/// <summary>
	/// 生存状態.
	/// </summary>
	public enum LiveState
	{
		Alive,		//!< 生存中.
		WaitLinkAid,//!< 生存中だがダメージで致死ダメージを与えられ、蘇生リンクにより生存中
		Dead,		//!< ダメージ致死効果により、死亡.
	}
	public LiveState liveState
	{
		get
		{
			// 死亡false,生存true
			if ( this.player_data.playerController.IsDead == false )	{	return LiveState.Alive;	}
			// A player whose controller reports dead is still reported as WaitLinkAid while a link
			// aid can be received. Only when none can be received is the player Dead.
			if ( this.player_data.playerController.CanRecvLinkAidLimit( this.player_data.fieldObjectId, false ) ) {
				return LiveState.WaitLinkAid;
			}
			return LiveState.Dead;
		}
	}
}
