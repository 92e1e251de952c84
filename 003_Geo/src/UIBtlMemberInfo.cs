/*
 * Shows a name and HP gauge for up to three party members under a root placed near the top-left
 * corner. Awake finds member_1 to member_3 and wraps each in a Panel holding its root, gauge and
 * name text. Start positions the root and hides every panel. Callers update each Panel's
 * visibility and HP width.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仲間情報
/// </summary>
class UIBtlMemberInfo : SingletonMonoBehaviour<UIBtlMemberInfo>, IVisibleHandler
{
	/// <summary>
	/// The same root object is returned for any view type, so visibility handling acts on the whole
	/// member list.
	/// </summary>
	public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
	{
		return gobj_root;
	}

    /// <summary>
    /// Wraps one member slot; every setter checks its references for null before using them.
    /// </summary>
    private class Panel
    {
        public Panel(GameObject _root, RectTransform _rt, Text _name)
        {
            member_root = _root;
            hp_gauge = _rt;
            name = _name;
        }

        public GameObject member_root { get; private set; }
        public RectTransform hp_gauge { get; private set; }
        public Text name { get; private set; }

        /// <summary>
        /// 指定した構造体の情報を使用して、UIの表示を更新する
        /// </summary>
        /// <param name="_bActive">構造体表示可能状態</param>
        /// <param name="_info">構造体</param>
        public void SetActiveWithInfo( bool _bActive, PlayerDispInfoElem _info)
        {
			// Both an inactive flag and missing info hide the slot and clear its name.
			if (!_bActive || _info == null)
			{
				if ( null != member_root )
				{
					member_root.SetActive( false );
				}

				if ( null != name )
				{
					name.text = string.Empty;
				}
				return;
			}

			if ( null != member_root )
			{
				member_root.SetActive( true );
			}

			if ( null != name)
			{
				name.text = _info.name;
			}

			// A newly shown slot starts with a full gauge.
			HitPointGauge = HP_GAUGE_RATIO_MAX;
        }
        
        /// <summary>
        /// Takes a percentage: it is clamped to 0..100, then the gauge width is set to 192 × value
        /// / 100, e.g. 50 gives 96.
        /// </summary>
        public int HitPointGauge
        {
            set
            {
				if ( null == hp_gauge ) return;
				int gauge_point = Mathf.Clamp( value, 0, HP_GAUGE_RATIO_MAX );

				hp_gauge.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, MAX_HP_GAUGE_WIDTH * gauge_point * HP_GAUGE_RATIO_MAX_INV );
            }
        }
    }

    private const int MAX_MEMBERS = 3;

    public static int HP_GAUGE_RATIO_MAX = 100;             //HPゲージの割合の最大値
    
    private const float MAX_HP_GAUGE_WIDTH = 192.0f;      //HPゲージ幅最大値

    /// <summary>
    /// Computed once from the initial HP_GAUGE_RATIO_MAX; a later assignment to that public field
    /// leaves this value unchanged.
    /// </summary>
    private static float HP_GAUGE_RATIO_MAX_INV = 1.0f / HP_GAUGE_RATIO_MAX;

    private GameObject gobj_root;

    private string path_root = "BattleUI/MemberInfo";
    private string path_member = "/member_";

    private string path_relative_hp_gauge = "base/gauge_hp";
    private string path_relative_text_name = "base/name";

    /// <summary>
    /// One Panel per slot, indexed from 0 while the child names start at 1.
    /// </summary>
    private Panel[] a_members = new Panel[ MAX_MEMBERS ];

    private Vector3 pos_member_info_root = new Vector3( 117f, -302f, 0f );

    void Awake()
    {
        SetParent("UIBtlManager");

        gobj_root = UIManager.FindChildObject(path_root);

        // Slot i is looked up as "BattleUI/MemberInfo/member_" + (i+1), with the gauge and name
        // found under its "base" child.
        for ( int i = 0; i < MAX_MEMBERS; i++ )
        {
            var path = path_root + path_member + (i+1).ToString();

            var obj_root = UIManager.FindChildObject( path );

			a_members[i] = new Panel(
				obj_root,
				obj_root.transform.Find( path_relative_hp_gauge ).GetComponent<RectTransform>(),
				obj_root.transform.Find( path_relative_text_name ).GetComponent<Text>()
			);
		}
	}

	void Start()
	{
		// The UI scale is refreshed before AnchorPosition is read, so the offset is taken from the
		// current scale.
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

		if ( null != gobj_root )
		{
			// The root sits at the top-left anchor offset by (117, -302).
			gobj_root.transform.localPosition = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Top ) + pos_member_info_root;
		}

		InitMemberInfo();
	}

    /// <summary>
    /// Hides every slot root; name texts and gauge widths are left as they were.
    /// </summary>
    public void InitMemberInfo()
    {
        foreach (Panel p in a_members)
        {
            if (null != p.member_root)
            {
                p.member_root.SetActive(false);
            }
        }
    }

    void Update()
    {

    }
}
