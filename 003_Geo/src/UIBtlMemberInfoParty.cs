/*
 * Drives the battle screen's party panels: Awake finds each member panel's HP gauge, name, color
 * bar and buff icon images, and SetPartyMembers maps the party, minus the controlled player, onto
 * those panels. Per-player state lives in PlayerInfo records in player_list. The public setters
 * for HP, ready, link-aid wait and buffs change those records and the panel, and mirror each
 * change to the main-menu party view when that instance exists. Update counts down link-aid wait
 * and buff times every frame, drives the flashing and swaps the shown buff icon once a second. The
 * setters find players in player_list and use ThisPanel, so they do nothing until SetPartyMembers
 * has run.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.Packet;
using Geo.Common.GameDeve;
using Geo.Common.EventPackets;
using Geo.Common.GameParameter;

class UIBtlMemberInfoParty : SingletonMonoBehaviour<UIBtlMemberInfoParty>, IVisibleHandler
{
	/// <summary>
	/// Values are used as indexes into a_state, so their order must match that array's entries.
	/// </summary>
	public enum StateKind
	{
		Normal,
		LinkAidWait,
		Dead,
		OrderReady,
	}

	/// <summary>
	/// PanelColor holds a fixed tint; PanelFlash makes Update alternate between the state's color
	/// and the Normal color.
	/// </summary>
	private enum StateDispKind : int
	{
		PanelColor, //パネルの色を弄る
		PanelFlash, //点滅
	}

	/// <summary>
	/// Sizes a_members and the lookup loop in Awake, so the scene needs children member_1 up to
	/// member_3.
	/// </summary>
	private const int MAX_MEMBERS = 3;

	private GameObject gobj_root;

	private const float BUFF_ICON_CHANGE_TIME = 1.0f;
	/// <summary>
	/// Collects deltaTime and is reset to zero once it reaches BUFF_ICON_CHANGE_TIME, so the buff
	/// icon swaps at most once a second and any overshoot is dropped.
	/// </summary>
	private float buff_icon_timmer = 0.0f;

	private class State
	{
		public StateDispKind DispKind;				//表示すすこと
		public UnityEngine.Color SetColor;

		public State(StateDispKind _state_disp_kind, Color _set_color)
		{
			this.DispKind = _state_disp_kind;
			this.SetColor = _set_color;
		}
	}
	/// <summary>
	/// Time counts down in Update and the entry is removed at zero or below; the entry at index 0
	/// of BuffList is the one displayed.
	/// </summary>
	public class Buff
	{
		public int Id;
		public int IconId;//使わない
		public float Time;
		public BuffParameter Parameter;
	}

	public class PlayerInfo
	{
		public string Name;				//名前
		public bool Active;				//ゲーム外ではない？
		public int PlayerId;			//プレイヤーのid

		public int ColorIndex;			//色
		public Panel ThisPanel;			//自分のパネル情報

		/// <summary>
		/// Each state appears at most once, because set_player_state adds a state only when it is
		/// absent.
		/// </summary>
		public List<StateKind?> StateKindList;
		public float LinkAidWaitTime;
		public List<Buff> BuffList;

		/// <summary>
		/// Holds whatever SetPlayerHp was given; SetActiveWithInfo overwrites it with
		/// HP_GAUGE_RATIO_MAX.
		/// </summary>
		public float Hp;
	}

	/// <summary>
	/// Wraps the UI references of one member panel and converts percentages into gauge width.
	/// </summary>
	public class Panel
	{
		private enum PlayerColor
		{
			Red,		// red 
			Blue,		// blue
			Yellow,		// yellow
			Green,		// green
			Max
		}

		// プレイヤー別に色を決める
		private readonly Color32[] a_player_colors = new Color32[(int)PlayerColor.Max]
	   {
			new Color32(255, 85, 85, 255),	//red
			new Color32(60,180,245, 255),	//blue
			new Color32(235,200,55, 255),	//yellow
			new Color32(95,190,40, 255),	//green
	   };
		/// <summary>
		/// Used as the size of both the base and the main icon layers in SetBuff.
		/// </summary>
		private const int ICON_BASE_SIZE = 48;
		private const int ICON_SIZE = 42;

		/// <summary>
		/// Full gauge width captured when the panel is built; the gauge is always sized as a
		/// fraction of this.
		/// </summary>
		private readonly float max_hp_gauge;

		private readonly Vector3 ICON_PARENT_POS = new Vector3(160, 0, 0);//表示する場所はもう動かさないからの
		private readonly Vector3 ICON_PARENT_SCALE = new Vector3(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// _rt must not be null, because its width is read here.
		/// </summary>
		public Panel(GameObject _root, RectTransform _rt, Text _name, Image _image, Image _buff_icon_base, Image _buff_icon_main, Image _buff_icon_sub)
		{
			member_root = _root;
			hp_gauge = _rt;
			name = _name;
			color_bar = _image;
			buff_icon_base = _buff_icon_base;
			buff_icon_main = _buff_icon_main;
			buff_icon_sub = _buff_icon_sub;

			this.max_hp_gauge = _rt.rect.width;
		}

		public GameObject member_root { get; private set; }
		public RectTransform hp_gauge { get; private set; }
		public Text name { get; private set; }
		public Color32 color { get; private set; }
		public Image color_bar { get; private set; }

		public Image buff_icon_base { get; private set; }
		public Image buff_icon_main { get; private set; }
		public Image buff_icon_sub { get; private set; }

		public int player_id { get; private set; }

		/// <summary>
		/// Hiding clears the name; showing sets the name and color bar, resets the tint to Normal's
		/// color and refills the gauge, so saved states must be reapplied afterwards.
		/// </summary>
		public void SetActiveWithInfo(bool _bActive, PlayerInfo _info)
		{
			if (!_bActive || _info == null)
			{
				if (null != member_root)
				{
					member_root.SetActive(false);
				}
				if (null != name)
				{
					name.text = string.Empty;
				}
				return;
			}

			if (null != member_root)
			{
				member_root.SetActive(true);
			}

			if (null != name)
			{
				name.text = _info.Name;
			}

			// ColorIndex indexes a four-entry table, so values outside 0 to 3 throw.
			Color color = a_player_colors[_info.ColorIndex];
			if (null != color_bar)
			{
				color_bar.color = color;
			}

			// Same tint as the Normal entry of a_state.
			member_root.GetComponent<Image>().color = new Color32(255, 255, 255, 127);

			HitPointGauge = HP_GAUGE_RATIO_MAX;
			_info.Hp = HP_GAUGE_RATIO_MAX;
			player_id = _info.PlayerId;
		}

		/// <summary>
		/// Takes a percentage and clamps it to 0 to HP_GAUGE_RATIO_MAX. For example, with a
		/// 200-pixel gauge, 50 gives 200 × 50 × 0.01 = 100 pixels, and 150 is clamped to 100, which
		/// gives 200 pixels.
		/// </summary>
		public int HitPointGauge
		{
			set
			{
				if (null == hp_gauge)
				{
					return;
				}
				int next_value = Mathf.Clamp(value, 0, HP_GAUGE_RATIO_MAX);

				hp_gauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, max_hp_gauge * next_value * HP_GAUGE_RATIO_MAX_INV);
			}
		}

		public void SetHitPointGauge(int _gauge_width)
		{
			HitPointGauge = _gauge_width;
		}

		/// <summary>
		/// A null parameter hides the icon container (the base image's parent). Otherwise the
		/// container is shown with a fixed position and scale, the base and main layers are filled
		/// when their images are valid, and the sub layer is always hidden. A layer whose image is
		/// not valid is left as it was.
		/// </summary>
		public void SetBuff(BuffParameter _buff_param)
		{
			if (_buff_param == null)
			{
				buff_icon_base.transform.parent.gameObject.SetActive(false);
				return;
			}

			buff_icon_base.transform.parent.gameObject.SetActive(true);
			buff_icon_base.transform.parent.localPosition = ICON_PARENT_POS;
			buff_icon_base.transform.parent.localScale = ICON_PARENT_SCALE;

			if (_buff_param.iconParam.iconImageBase.isValid)
			{
				buff_icon_base.gameObject.SetActive(true);
				buff_icon_base.rectTransform.sizeDelta = new Vector2(UIBtlMemberInfoParty.Panel.ICON_BASE_SIZE, UIBtlMemberInfoParty.Panel.ICON_BASE_SIZE);
				buff_icon_base.sprite = _buff_param.iconParam.iconImageBase.Sprite;
				buff_icon_base.color = _buff_param.iconParam.iconImageBase.Color;
			}

			if (_buff_param.iconParam.iconImage1.isValid)
			{
				buff_icon_main.gameObject.SetActive(true);
				buff_icon_main.rectTransform.sizeDelta = new Vector2(UIBtlMemberInfoParty.Panel.ICON_BASE_SIZE, UIBtlMemberInfoParty.Panel.ICON_BASE_SIZE);
				buff_icon_main.sprite = _buff_param.iconParam.iconImage1.Sprite;
				buff_icon_main.color = _buff_param.iconParam.iconImage1.Color;
			}

			buff_icon_sub.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Indexed by (int)StateKind, in the order Normal, LinkAidWait, Dead, OrderReady; every tint
	/// uses alpha 127.
	/// </summary>
	private readonly State[] a_state = new State[]
	   {
			new State(StateDispKind.PanelColor, new Color32(255, 255, 255, 127)),//Normal
			new State(StateDispKind.PanelFlash, new Color32(255, 128, 128, 127)),//LinkAidWait
			new State(StateDispKind.PanelColor, new Color32(128, 128, 128, 127)),//Dead
			new State(StateDispKind.PanelColor, new Color32(95, 190, 40, 127)), //OrderReady
	   };

	//メンバー情報
	private List<PlayerInfo> player_list = new List<PlayerInfo>();

	//ルートpath
	private string path_root = "BattleUI/MemberInfo";
	//メンバー
	private string path_member = "/member_";

	//HPゲージ
	private string path_relative_hp_gauge = "base/gauge_hp";
	//名前
	private string path_relative_text_name = "base/name";

	//カラーバー
	private string path_relative_bar_color = "base/color_bar";

	//バフアイコン
	private string path_buff_icon_base = "BuffIcon/base";
	private string path_buff_icon_main = "BuffIcon/image_main";
	private string path_buff_icon_sub = "BuffIcon/image_sub";

	/// <summary>
	/// Slot i holds the panel found at member_(i+1) and shows player_list[i].
	/// </summary>
	private Panel[] a_members = new Panel[MAX_MEMBERS];

	/// <summary>
	/// Offset from the top-left anchor point; Start applies it to the root.
	/// </summary>
	private Vector3 pos_member_info_root = new Vector3(117.0f, -302.0f, 0);

	public static int HP_GAUGE_RATIO_MAX = 100;
	/// <summary>
	/// Computed once when the class initializes, so it reflects the starting value of
	/// HP_GAUGE_RATIO_MAX.
	/// </summary>
	private static float HP_GAUGE_RATIO_MAX_INV = 1.0f / HP_GAUGE_RATIO_MAX;

	void Awake()
	{
		SetParent("UIBtlManager");

		gobj_root = UIManager.FindChildObject(path_root);

		for (int i = 0; i < MAX_MEMBERS; ++i)
		{
			// For example, i = 0 gives "BattleUI/MemberInfo/member_1".
			string path_tmp = path_root + path_member + (i + 1).ToString();
			GameObject panel = UIManager.FindChildObject(path_tmp);
			// If any child path is missing, Find returns null and the GetComponent call throws.
			a_members[i] = new Panel( panel,
										panel.transform.Find(path_relative_hp_gauge).GetComponent<RectTransform>(),
										panel.transform.Find(path_relative_text_name).GetComponent<Text>(),
										panel.transform.Find(path_relative_bar_color).GetComponent<Image>(),
										panel.transform.Find(path_buff_icon_base).GetComponent<Image>(),
										panel.transform.Find(path_buff_icon_main).GetComponent<Image>(),
										panel.transform.Find(path_buff_icon_sub).GetComponent<Image>());
		}
	}

	// 表示の切り替えの時に親オブジェクトも切り替える場合は、ここでその親オブジェクトを返却する。
	public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
	{
		return gobj_root;
	}

	// Use this for initialization
	void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

		if (null != gobj_root)
			gobj_root.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Top) + pos_member_info_root;

		// Panels stay hidden until SetPartyMembers fills them.
		InitMemberInfo();
	}

	public void InitMemberInfo()
	{
		foreach (var item in a_members)
		{
			if (null != item.member_root)
			{
				item.member_root.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The previous list is kept so that a player still in the party, matched by PlayerId, keeps
	/// their states, link-aid time and buffs; the lists are copied so that the old and new records
	/// don't share them. The leader is _member_list[0]. An empty list leaves player_list empty and
	/// hides every panel.
	/// </summary>
	public void SetPartyMembers(List<Geo.Common.GameParameter.IPartyMember> _member_list)
	{
		// 過去のと比較
		var pre_player_list = new List<PlayerInfo>(player_list);
		player_list.Clear();
		if (_member_list.Count > 0)
		{
			foreach (Geo.Common.GameParameter.IPartyMember member in _member_list)
			{
				PlayerInfo player_info = party_member_to_player_info(member);
				PlayerInfo find_player_info = pre_player_list.Find(_player => _player.PlayerId == player_info.PlayerId);
				if (find_player_info != null)
				{
					// The old record's list is copied rather than shared.
					player_info.StateKindList = new List<StateKind?>(find_player_info.StateKindList);
					player_info.LinkAidWaitTime = find_player_info.LinkAidWaitTime;
					player_info.BuffList = new List<UIBtlMemberInfoParty.Buff>(find_player_info.BuffList);
				}
				player_list.Add(player_info);
			}

			// Sorting puts the controlled player first and the leader second; removing the
			// controlled player then leaves the leader first. For example, [L, A, me] becomes [me,
			// L, A] and then [L, A].
			sort_player_info_list(player_list, _member_list[0].PlayerId);
			//リーダー、となりが自分の順番
			int my_player_id = GameManager.Instance.controlPlayerId;

			PlayerInfo my_info = player_list.Find(_member => _member.PlayerId == my_player_id);
			if (my_info != null)
			{
				player_list.Remove(my_info);
			}

			// Runs after the controlled player is removed, so only the shown members get colors.
			set_color_index(player_list, _member_list[0].PlayerId);
		}

		for (int i = 0; i < a_members.Length; ++i)
		{
			if (i < player_list.Count)
			{
				player_list[i].ThisPanel = a_members[i];
				// Players new to the party start with empty lists; carried-over players keep
				// theirs.
				if (player_list[i].StateKindList == null)
				{
					player_list[i].StateKindList = new List<StateKind?>();
				}
				if (player_list[i].BuffList == null)
				{
					player_list[i].BuffList = new List<Buff>();
				}
				a_members[i].SetActiveWithInfo(true, player_list[i]);
				// Must follow SetActiveWithInfo, which resets the tint to Normal.
				init_panel_color(player_list[i]);
			}
			else
			{
				a_members[i].SetActiveWithInfo(false, null);
			}
		}

		//メインメニューへ
		if (SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.IsEntityInstance)
		{
			SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.Instance.UpdetePartyMember(player_list);
		}
	}

	private PlayerInfo party_member_to_player_info(IPartyMember _member)
	{
		return new PlayerInfo()
		{
			Name = _member.PlayerName,
			Active = true,
			PlayerId = _member.PlayerId
		};
	}

	/// <summary>
	/// The leader is moved to the front, then the controlled player is moved in front of it; the
	/// others keep their order. If the controlled player is the leader, both moves pick the same
	/// record.
	/// </summary>
	private void sort_player_info_list(List<PlayerInfo> _player_list, int _leader_player_id)
	{
		PlayerInfo leader = _player_list.Find(_a => _a.PlayerId == _leader_player_id);
		if (leader != null)
		{
			_player_list.Remove(leader);
			_player_list.Insert(0, leader);
		}
		int my_player_id = GameManager.Instance.controlPlayerId;
		PlayerInfo me = _player_list.Find(_a => _a.PlayerId == my_player_id);
		if (me != null)
		{
			_player_list.Remove(me) ;
			_player_list.Insert(0, me) ;
		}
	}

	// プレイヤーの色の選択をリーダーからの並びにする。
	private void set_color_index(List<PlayerInfo> _player_info_list, int _reader_player_id)
	{
		//リーダーが自分：1、2、3
		//リーダーが別人：パーティリストでの番目：3、1、2

		int my_player_id = GameManager.Instance.controlPlayerId;
		// When the controlled player leads, the others get 1, 2, 3 in list order, so [A, B] gives
		// A Blue and B Yellow. Otherwise each member gets its position in PartyManager's party
		// list, and players not found there keep 0.
		if (my_player_id == _reader_player_id)
		{
			for (int i = 0; i < _player_info_list.Count; ++i)
			{
				_player_info_list[i].ColorIndex = i + 1;
			}
		}
		else
		{
			var party_list = PartyManager.Instance.partyMember;
			for (int i = 0; i < party_list.Count; i++)
			{
				var player = _player_info_list.Find(_player_info => (party_list[i].PlayerId == _player_info.PlayerId));
				if (player != null)
				{
					player.ColorIndex = i;
				}
			}
		}
	}

	void Update()
	{
		buff_icon_timmer += Time.deltaTime;
		bool bChange = false;
		if (buff_icon_timmer >= BUFF_ICON_CHANGE_TIME)
		{
			buff_icon_timmer = 0.0f;
			bChange = true;
		}

		// Runs for every listed player each frame, so flashing and countdowns advance even without
		// new events.
		for (int i = 0; i < player_list.Count; i++)
		{
			update_player_info(player_list[i], bChange);
		}
	}
	/// <summary>
	/// _hp is scaled by HP_GAUGE_RATIO_MAX for the gauge, so 0.37 gives 37. A positive value clears
	/// LinkAidWait and Dead; zero or less sets no state, because Dead comes only from the link-aid
	/// countdown running out.
	/// </summary>
	public void SetPlayerHp(int _player_id, float _hp)
	{
		PlayerInfo info = player_list.Find(_player_info => _player_info.PlayerId == _player_id);
		if (info == null)
		{
			return;
		}

		info.Hp = _hp;
		int hp_gauge = (int)(_hp * HP_GAUGE_RATIO_MAX);
		info.ThisPanel.HitPointGauge = hp_gauge;
		//メインメニューへ
		if (SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.IsEntityInstance)
		{
			SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.Instance.SetPlayerHpGauge(_player_id, hp_gauge);
		}

		if (_hp > 0.0f)
		{
			set_player_state(info, StateKind.LinkAidWait, false);
			set_player_state(info, StateKind.Dead, false);
		}
	}

	public void SetPlayerReady(int _player_id, bool _ready)
	{
		// A player id of 0 applies the ready flag to every listed player.
		if (_player_id == 0)
		{
			foreach (var item in player_list)
			{
				set_player_state(item, StateKind.OrderReady, _ready);
			}
			return;
		}

		PlayerInfo info = player_list.Find(_player_info => _player_info.PlayerId == _player_id);
		if (info == null)
		{
			return;
		}
		set_player_state(info, StateKind.OrderReady, _ready);
	}

	public void SetPlayerBuff(int _player_id, BuffEvent _buff_event)
	{
		if (_buff_event == null)
		{
			return;
		}
		// The event's buffs are turned into an array and merged by the overload below.
		this.SetPlayerBuff(_player_id, _buff_event.ToArray());
	}
	public void SetPlayerBuff(int _player_id, ModifiedBuff[] _a_buff)
	{
		if (_a_buff == null)
		{
			return;
		}
		PlayerInfo info = player_list.Find(_player_info => _player_info.PlayerId == _player_id);
		if (info == null)
		{
			return;
		}
		set_player_buff(info, _a_buff);
	}

	public void SetPlayerStopAllBuff(int _player_id)
	{
		PlayerInfo info = player_list.Find(_player_info => _player_info.PlayerId == _player_id);
		if (info == null)
		{
			return;
		}
		set_player_stop_all_buff(info);
	}

	public void SetPlayerLinkAidWaitTime(int _player_id, float _time)
	{
		PlayerInfo info = player_list.Find(_player_info => _player_info.PlayerId == _player_id);
		if (info == null)
		{
			return;
		}
		// The time is always refreshed, but the panel is repainted only when the state was not
		// already set.
		info.LinkAidWaitTime = _time;
		set_player_state(info, StateKind.LinkAidWait, true);
	}

	/// <summary>
	/// The panel is repainted only when the list actually changes. Turning a state off paints
	/// Normal's color even if another state is still listed.
	/// </summary>
	private void set_player_state(PlayerInfo _player_info, StateKind _state_kind, bool _on)
	{
		// The element type is nullable, so Find returns null for an absent state; this keeps
		// absent apart from Normal, whose value is 0.
		StateKind? find_state_kind = _player_info.StateKindList.Find(_this => _this == _state_kind);
		if (!find_state_kind.HasValue && _on)
		{
			_player_info.StateKindList.Add(_state_kind);
			update_panel_state(_player_info, _state_kind, _on);
		}
		if (find_state_kind.HasValue && !_on)
		{
			_player_info.StateKindList.Remove(find_state_kind.Value);
			update_panel_state(_player_info, _state_kind, _on);
		}
	}

	/// <summary>
	/// When a state turns on, both kinds paint that state's color (a flash starts solid); when it
	/// turns off, Normal's color is painted.
	/// </summary>
	private void update_panel_state(PlayerInfo _player_info, StateKind _state_kind, bool _on)
	{
		StateDispKind state_disp_kind = a_state[(int)_state_kind].DispKind;

		switch (state_disp_kind)
		{
			case StateDispKind.PanelColor:
			case StateDispKind.PanelFlash:
				State setting = a_state[(int)_state_kind];
				if (!_on)
				{
					setting = a_state[(int)StateKind.Normal];
				}
				set_panel_color(_player_info, setting.SetColor);
				break;
		}
	}

	private void update_player_info(PlayerInfo _player_info, bool _change_buff_icon)
	{
		//stateを反映
		foreach (var sate_kind in _player_info.StateKindList)
		{
			// The entries are always non-null, because only set_player_state and list copies add
			// to StateKindList.
			State state = a_state[(int)sate_kind.Value];
			switch (state.DispKind)
			{
				case StateDispKind.PanelFlash:
					update_player_info_panel_flash(_player_info, state);
				break;
			}
		}

		//蘇生待ち時間を減らす
		StateKind? find_link_aid_wait = _player_info.StateKindList.Find(_this => _this == StateKind.LinkAidWait);
		if (find_link_aid_wait.HasValue)
		{
			_player_info.LinkAidWaitTime -= Time.deltaTime;
			if (_player_info.LinkAidWaitTime <= 0.0f)
			{
				// This order matters: removing LinkAidWait paints Normal, then adding Dead paints
				// gray, which is the color that remains.
				set_player_state(_player_info, StateKind.LinkAidWait, false);
				set_player_state(_player_info, StateKind.Dead, true);
			}
		}

		//バフのアイコンの時間を変える
		bool tmp_buff = update_player_info_buff_icon(_player_info);

		//バフ
		if (!tmp_buff && _change_buff_icon)
		{
			change_buff_icon(_player_info);
		}
	}

	private void update_player_info_panel_flash(PlayerInfo _player_info, State _state)
	{
		//0.5s間隔で順番に表示する
		//残り時間を見る
		//仕様が変わったので、
		// 10秒以上なら1秒間隔で点滅
		// 残り時間が10秒を切ったら 0.5秒間隔で高速点滅させる
		float time = _player_info.LinkAidWaitTime;

		// The remaining time is folded into a cycle of 1 s, or 0.5 s below 10 s, and the state
		// color shows in the second half. For example, 12.3 s gives 12300 % 1000 = 300, which is
		// not above 500, so Normal shows; 4.8 s gives 4800 % 500 = 300, which is above 250, so the
		// state color shows.
		int convert_millisec_int = (int)(time * 1000.0f);

		float after_time = (time < 10.0f) ? 0.5f : 1.0f;

		int convert_after = (int)(after_time * 1000.0f);

		convert_millisec_int = convert_millisec_int % convert_after;
		if (convert_millisec_int > (convert_after / 2))
		{
			set_panel_color(_player_info, _state.SetColor);
		}
		else
		{
			State state = a_state[(int)StateKind.Normal];
			set_panel_color(_player_info, state.SetColor);
		}
	}

	private void set_panel_color(PlayerInfo _player_info, Color _color)
	{
		// The tint goes on the member root's Image, the same one SetActiveWithInfo and
		// StartMainMenu use.
		_player_info.ThisPanel.member_root.GetComponent<Image>().color = _color;
		//メインメニューへ
		if (SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.IsEntityInstance)
		{
			SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.Instance.SetPanelColor(_player_info.PlayerId, _color);
		}
	}

	/// <summary>
	/// Paints each saved state in list order, so the last one wins; with an empty list the Normal
	/// tint from SetActiveWithInfo stays.
	/// </summary>
	private void init_panel_color(PlayerInfo _player_info)
	{
		foreach (var state_kind in _player_info.StateKindList)
		{
			State state = a_state[(int)state_kind.Value];
			set_panel_color(_player_info, state.SetColor);
		}
	}
	/// <summary>
	/// Merges by Id. An unknown id with positive time is added; a known id with time at or below
	/// zero is removed; a known id with a longer time is extended, and a shorter time is ignored.
	/// The icon is redrawn once after the loop.
	/// </summary>
	private void set_player_buff(PlayerInfo _player_info, ModifiedBuff[] _a_buff)
	{
		for (int i = 0; i < _a_buff.Length; i++)
		{
			int buff_id = _a_buff[i].Id;
			float time = _a_buff[i].LifeTime;

			UIBtlMemberInfoParty.Buff find_the_buff = _player_info.BuffList.Find(_this => _this.Id == buff_id);
			if (find_the_buff == null)
			{
				if (time > 0.0f)
				{
					set_player_buff(_player_info, buff_id, time);
				}
			}
			else
			{
				if (time <= 0.0f)
				{
					_player_info.BuffList.Remove(find_the_buff);
				}
				else if (time > find_the_buff.Time)
				{
					find_the_buff.Time = time;
				}
			}
		}
		disp_buff_icon(_player_info);
	}

	private void set_player_buff(PlayerInfo _player_info, int _buff_id, float _buff_time)
	{
		ActiveBuffMaster active_buff = MasterDataManager.activeBuffData.Find(_buff_id);
		// Ids missing from the master data are ignored, as are buffs whose icon is not valid.
		if (active_buff == null) return;

		Buff tmp_buff = new Buff();
		tmp_buff.Id = _buff_id;
		tmp_buff.Time = _buff_time;
		tmp_buff.IconId = active_buff.IconId;

		var iconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateFromIconId(active_buff.IconId);
		if (iconParam.isVaild)
		{
			iconParam.SetCustomSize(72.0f, 56.0f, 56.0f);

            BuffParameter buffParam = new BuffParameter(_buff_id, active_buff, iconParam, _buff_time);
			tmp_buff.Parameter = buffParam;

			// Inserting at the front makes the newest buff the one displayed.
			_player_info.BuffList.Insert(0, tmp_buff);
		}
	}

	private void set_player_stop_all_buff(PlayerInfo _player_info)
	{
		_player_info.BuffList.Clear();

		disp_buff_icon(_player_info);
	}

	/// <summary>
	/// Lowers every buff's time by the frame delta, removes those at zero or below, and redraws
	/// only if one was removed.
	/// </summary>
	private bool update_player_info_buff_icon(PlayerInfo _player_info)
	{
		foreach (Buff _buff in _player_info.BuffList)
		{
			_buff.Time -= Time.deltaTime;
		}

		List<Buff> zero_list = _player_info.BuffList.FindAll(_find_buff => _find_buff.Time <= 0.0f);
		bool bChange = false;
		foreach (Buff _buff in zero_list)
		{
			_player_info.BuffList.Remove(_buff);
			bChange = true;
		}
		if (bChange)
		{
			disp_buff_icon(_player_info);
		}
		return bChange;
	}
	/// <summary>
	/// Moves the displayed buff to the end, so [A, B, C] becomes [B, C, A] and B is shown; with
	/// fewer than two buffs nothing changes.
	/// </summary>
	private void change_buff_icon(PlayerInfo _player_info)
	{
		//1つ以上あったら一番奥を手前にしてやる
		if (_player_info.BuffList.Count >= 2)
		{
			Buff tmp_buff = _player_info.BuffList[0];
			_player_info.BuffList.Remove(tmp_buff);
			_player_info.BuffList.Add(tmp_buff);

			disp_buff_icon(_player_info);
		}
	}
	private void disp_buff_icon(PlayerInfo _player_info)
	{
		// 表示
		BuffParameter tmp_buff_param = null;
		// An empty list passes null, which hides the icon container.
		if (_player_info.BuffList.Count > 0)
		{
			Buff tmp_buff = _player_info.BuffList[0];
			tmp_buff_param = tmp_buff.Parameter;
		}
		_player_info.ThisPanel.SetBuff(tmp_buff_param);

		//メインメニューへ
		if (SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.IsEntityInstance)
		{
			SingletonDeletableMonoBehaviour<UIMemberInfoPartyMainMenu>.Instance.DispBuffIcon(_player_info.PlayerId, tmp_buff_param);
		}
	}

	/// <summary>
	/// Pushes the current snapshot into a main-menu view that appears later. HP shows 0 while the
	/// player is in LinkAidWait or Dead, and the tint is read from the battle panel, so the flash
	/// phase at that moment is copied.
	/// </summary>
	public void StartMainMenu(UIMemberInfoPartyMainMenu _instance)
	{
		//見れないけどとりあえず
		if (_instance)
		{
			_instance.UpdetePartyMember(player_list);
			foreach (var item in player_list)
			{
				StateKind? find_state_kind = item.StateKindList.Find(_this => (_this == StateKind.LinkAidWait || _this == StateKind.Dead));
				int hp_gauge = (int)(item.Hp * HP_GAUGE_RATIO_MAX);
				if (find_state_kind.HasValue)
				{
					hp_gauge = 0;
				}
				_instance.SetPlayerHpGauge(item.PlayerId, hp_gauge);

				Color pannel_color = item.ThisPanel.member_root.GetComponent<Image>().color;
				_instance.SetPanelColor(item.PlayerId, pannel_color);

				BuffParameter buff_param = null;
				if (item.BuffList.Count > 0)
				{
					Buff buff = item.BuffList[0];
					buff_param = buff.Parameter;
				}
				_instance.DispBuffIcon(item.PlayerId, buff_param);
			}
		}
	}
}
