/*
 * Shows the results page where each other team member's bond gauge animates from its before value
 * to its after value, then offers friend-request buttons. Start copies the result member list,
 * drops the local player and builds one LinkPanel per filled slot. The page's Update then ticks
 * every panel each frame until all of them report finished, and after that it shows buttons for
 * members who are not friends. Each LinkPanel is its own small state machine. It grows a bar 5
 * width units per frame, holds a one-second level-up phase when the level rises, then refills from
 * zero. Finish destroys the level-up icons the panels created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.Packet;
using WordsAndText;

public class OrderResultLinkLevelPage : MonoBehaviour
{
    private enum State
    {
        Init,
        LinkLevelUp,
        FriendRequest,
    }

    /// <summary>
    /// One member's bond gauge. The owner calls Update once per frame and polls isFinish.
    /// </summary>
    public class LinkPanel
    {
        /// <summary>
        /// Normal order is Init, GaugeUp, then Finish; when the level rises it is Init, GaugeUp,
        /// LevelUpAnime, LevelUpAfterGaugeUp, Finish.
        /// </summary>
        private enum PanelState
        {
            Init,
            GaugeUp,
            LevelUpAnime,
            LevelUpAfterGaugeUp,
            Finish,
        }
        // 祝福色。
        private readonly Color level_up_gauge_color = new Color32(255,185,195,255);
        
        private Image bar_image;
        /// <summary>
        /// Width drawn now, in the same units as the bar's sizeDelta.x.
        /// </summary>
        private int current_width;
        /// <summary>
        /// Target that the current growth phase stops at.
        /// </summary>
        private int go_width;
        /// <summary>
        /// Target for the refill after a level-up, measured within the new level.
        /// </summary>
        private int levelup_to_width;
        /// <summary>
        /// The bar's width at construction, treated as a full gauge.
        /// </summary>
        private readonly int max_width;
        private GameObject level_up_icon;
        private Text level_text;
        private int before_friendly;
        private int after_friendly;
        private bool check_level_up;
        /// <summary>
        /// Seconds spent so far in LevelUpAnime.
        /// </summary>
        private float levelup_anime_time;
        /// <summary>
        /// Original bar colour, restored when the level-up tint ends.
        /// </summary>
        private readonly Color bar_color;
        private bool is_friend;

        public LinkPanel(Image _bar_image,int _before_friendly,int _after_friendly,GameObject _level_up_icon_parent,Text _level_text,bool _is_friend)
        {
            isFinish = false;
            before_friendly = _before_friendly;
            after_friendly = _after_friendly;
            bar_image = _bar_image;
            level_text = _level_text;
            // Read before set_bar_image_width shrinks the bar, so the prefab's width defines a
            // full gauge.
            max_width = (int)bar_image.rectTransform.sizeDelta.x;
            current_width = get_width(Geo.Common.GameParameter.Friendly.GetLevel(_before_friendly), _before_friendly);
            go_width = get_width(Geo.Common.GameParameter.Friendly.GetLevel(_before_friendly), _after_friendly);
            // On a level rise the first phase fills to the full width, and the second phase starts
            // from zero toward the after value's progress. Example: with max_width 400 and an
            // after rate of 0.3, the bar fills to 400 and then refills to 120.
            if (Geo.Common.GameParameter.Friendly.GetLevel(after_friendly) > Geo.Common.GameParameter.Friendly.GetLevel(before_friendly))
            {
                go_width = max_width;
                levelup_to_width = get_width(Geo.Common.GameParameter.Friendly.GetLevel(_after_friendly), _after_friendly);
            }
            level_text.text = Geo.Common.GameParameter.Friendly.GetLevel(_before_friendly).ToString();
            // The icon is created from the manager singleton's prefab, placed under the given
            // parent and hidden until a level-up.
            level_up_icon = GameObject.Instantiate(SingletonDeletableMonoBehaviour<OrderResultManager>.Instance.levelUpEffectPrefab);
            level_up_icon.transform.SetParent(_level_up_icon_parent.transform,false);
            level_up_icon.SetActive(false);
            bar_color = bar_image.color;

            RectTransform level_up_rectTransform = level_up_icon.GetComponentWithAdd<RectTransform>();
            level_up_rectTransform.anchoredPosition = new Vector2(0, 0);
            level_up_rectTransform.localScale = new Vector3(1, 1, 1);
            
            set_bar_image_width(current_width);

            // Non-friends start finished, so they never hold the page back; the owner also hides
            // their gauge.
            if (false == _is_friend)
            {
                isFinish = true;
                panel_state = PanelState.Finish;
            }
        }

        public bool isFinish
        {
            get; private set;
        }

        /// <summary>
        /// Scales the friendly value's next-level progress rate by max_width, truncates and caps at
        /// max_width. Example: rate 0.5 with max_width 300 gives 150, and rate 1.2 is capped to
        /// 300.
        /// </summary>
        private int get_width(int _level,int _friendly)
        {
            float paer = Geo.Common.GameParameter.Friendly.GetNextLevelProgressRate(_friendly);
            int width = (int)(max_width * paer);
            if (width > max_width)
            {
                width = max_width;
            }
            return width;
        }

        private PanelState panel_state;
        /// <summary>
        /// Advances at most one state per call and applies current_width to the bar at the end of
        /// every call.
        /// </summary>
        public void Update()
        {
            switch(panel_state)
            {
            // Init only spends one frame before growth starts.
            case PanelState.Init:
                panel_state = PanelState.GaugeUp;
                break;
            case PanelState.GaugeUp:
                // Growth is per frame, not per second. Example: going from 100 to 180 takes 16
                // frames.
                current_width += 5;

                if(current_width >= go_width)
                {
                    // Clamps the overshoot from the 5-unit step.
                    current_width = go_width;

                    // Same level comparison as the constructor; the level text and the tint switch
                    // at the moment the bar reaches full.
                    if (Geo.Common.GameParameter.Friendly.GetLevel(after_friendly) > Geo.Common.GameParameter.Friendly.GetLevel(before_friendly))
                    {
                        panel_state = PanelState.LevelUpAnime;
                        level_up_icon.SetActive(true);

                        level_text.text = Geo.Common.GameParameter.Friendly.GetLevel(after_friendly).ToString();
                        bar_image.color = level_up_gauge_color;
                    }
                    else
                    {
                        panel_state = PanelState.Finish;
                    }
                }
                break;
            
            case PanelState.LevelUpAnime:
                
                // Uses frame time, so this phase lasts about one second whatever the frame rate.
                levelup_anime_time += Time.deltaTime;
                if (levelup_anime_time >= 1.0f)
                {
                    panel_state = PanelState.LevelUpAfterGaugeUp;
                    // The refill restarts from an empty bar toward the new level's progress, with
                    // the original colour.
                    current_width = 0;
                    go_width = levelup_to_width;
                    bar_image.color = bar_color;
                }
                break;
            case PanelState.LevelUpAfterGaugeUp:
                current_width += 5;
                if(current_width >= go_width)
                {
                    current_width = go_width;
                    panel_state = PanelState.Finish;
                }
                break;
            
            case PanelState.Finish:
                // Also reached for non-friends, whose constructor already set the flag.
                isFinish = true;
                break;
            }

            if(null != bar_image)
            {
                set_bar_image_width(current_width);
            }
        }
        private void set_bar_image_width(int _width)
        {
            Vector2 bar_size = bar_image.rectTransform.sizeDelta;
            bar_size.x = _width;
            bar_image.rectTransform.sizeDelta = bar_size;
        }

        /// <summary>
        /// Only the instantiated icon is destroyed; the bar image belongs to the page.
        /// </summary>
        public void Remove()
        {
            if(null != level_up_icon)
            {
                Destroy(level_up_icon);
            }
        }
    }


    // メンバー

    // タイトルテキスト
    [SerializeField] private Text title_text;
    
    /// <summary>
    /// Slot arrays are indexed together: slot i uses element i of every array below.
    /// </summary>
    [SerializeField] private GameObject[] a_member;
    [SerializeField] private Text[] a_member_name_text;
    [SerializeField] private Image[] a_member_bonds_bar_image;     // 絆ゲージ
    [SerializeField] private CommonButton[] a_member_button_friend;    // フレンド申請ボタン
    [SerializeField] private Text[] a_member_button_friend_text;    // フレンド申請ボタンのテキスト

    [SerializeField] private GameObject[] a_levelup_icon_parent;
    
    [SerializeField] private Text[] a_member_lv_num_value;

    [SerializeField] private GameObject[] a_member_lv_parent;
    [SerializeField] private GameObject[] a_member_gauge_parent;
    
    private State state;

    /// <summary>
    /// One panel per shown member, in slot order.
    /// </summary>
    private List<LinkPanel> link_panel_list = new List<LinkPanel>();

    /// <summary>
    /// Copy of the order's result members without the local player; index i matches slot i.
    /// </summary>
    private List<OrderResultMember> result_member_list = new List<OrderResultMember>();

    /// <summary>
    /// Awake and Start both hide the friend buttons; only Start builds the panels.
    /// </summary>
    public void Awake()
    {
        state = State.Init;
        foreach(var m in a_member_button_friend)
        {
            m.gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        state = State.Init;
        foreach(var m in a_member_button_friend)
        {
            m.gameObject.SetActive(false);
        }
        state_init_link_level_up();
    }

    public void Update()
    {
        // Init waits one frame. LinkLevelUp runs until every panel finishes, and the switch to
        // FriendRequest sets up the buttons once.
        switch(state)
        {
        case State.Init:
            state = State.LinkLevelUp;
            break;
        case State.LinkLevelUp:
            { 
                var finish = state_update_link_level_up();
                if(finish)
                {
                    state = State.FriendRequest;
                    state_init_link_friend_request();
                }
            }
            break;
        case State.FriendRequest:
            state_update_link_friend_request();
            break;
        }
	}

    /// <summary>
    /// Activates the page and fills every friend button's label from the text table.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
        foreach(var m in a_member_button_friend_text)
        {
            m.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.ResultFriendRequest);
        }
    }

    public void SetDispParam()
	{
        title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( OrderMenuID.ResultThisTimeTeamMember );
    }

    private void state_init_link_level_up()
    {
        // Copied so that removing the local player leaves the OrderManager list untouched.
        result_member_list = new List<OrderResultMember>(SingletonMonoBehaviour<OrderManager>.Instance.resultMemberList);

        // プレイヤー自身は含まない
        var self_member = result_member_list.Find((_member) => {return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId;});
        // Find returns only the first member whose id matches the local player.
        if(null != self_member)
        {
            result_member_list.Remove(self_member);
        }

        // Slots beyond the member count are hidden; members beyond the slot count get no panel.
        for (int i = 0; i < a_member.Length; ++i)
        {
            if (i < result_member_list.Count)
            {
                a_member[i].SetActive(true);
                a_member_name_text[i].text = result_member_list[i].PlayerName;
                var panel = new LinkPanel(a_member_bonds_bar_image[i],result_member_list[i].FriendlyBefore,result_member_list[i].FriendlyAfter,
                    a_levelup_icon_parent[i],
                    a_member_lv_num_value[i],
                    result_member_list[i].isFriend);
                link_panel_list.Add(panel);
                // Non-friends keep their slot and name but hide their level and gauge.
                if (false == result_member_list[i].isFriend)
                {
                    a_member_lv_parent[i].SetActive(false);
                    a_member_gauge_parent[i].SetActive(false);
                }
            }
            else
            {
                a_member[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Every panel is updated each call, with no early exit. Returns true only when all panels are
    /// finished, and an empty list finishes at once.
    /// </summary>
    private bool state_update_link_level_up()
    {
        bool finish = true;
        foreach(var m in link_panel_list)
        {
            m.Update();
            if(false == m.isFinish)
            {
                finish = false;
            }
        }
        return finish;
    }

    private void state_init_link_friend_request()
    {
        // Shows a friend-request button only in the slots of members who are not already friends.
        for(int i = 0;i < result_member_list.Count;++i)
        {
            if (false == result_member_list[i].isFriend)
            {
                a_member_button_friend[i].gameObject.SetActive(true);
                set_friend_request_button(a_member_button_friend[i],result_member_list[i]);
            }
        }
    }

    /// <summary>
    /// The response sends a request and then registers the same response again, so each further
    /// press sends another request.
    /// </summary>
    private void set_friend_request_button(CommonButton _button,OrderResultMember _member)
    {
        _button.SetResponse
        (
            () =>
            {
                friend_request(_member);
                set_friend_request_button(_button,_member);

            }
        );
    }

    /// <summary>
    /// A null response or a packet that cannot be parsed is ignored. Otherwise a message box shows
    /// the result code with an empty close callback.
    /// </summary>
    private void friend_request(OrderResultMember _member)
    {
        SingletonDeletable<FriendCommManager>.Instance.RequestFriendRequest
        (
            _member.PlayerId,
            (_res_packet) =>
            {
                if(null == _res_packet){return;}
                RequestFriendRes res = _res_packet.CreateCommunityPacket<RequestFriendRes>();
                if(null == res){return;}

                CommunityMessageBox.ShowReceiveFrinedRequest(res.Result,() =>{});
            }
        );
    }

    private void state_update_link_friend_request()
    {

    }

    /// <summary>
    /// Only removes the panels' level-up icons; the slot objects are left as they are.
    /// </summary>
    public void Finish()
    {
        foreach(var m in link_panel_list)
        {
            m.Remove();
        }
    }
}
