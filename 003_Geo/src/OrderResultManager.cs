/*
 * Runs the order results screen. Awake fades out and loads the UI prefab asynchronously. The load
 * callback instantiates the root, wires the base window and the page windows, registers the root
 * with UIManager, starts loading the level-up effect prefab that link panels read through
 * levelUpEffectPrefab, and fades in. Update moves from Init to Main. In Main a page advances only
 * when the base window signals isPageNext and the current page's user allows it. Once page_count
 * reaches Page.Max the Finish state tears down the UI, disposes the cached resources and requests
 * a return to the field, then waits in ChangeFieldWait.
 */
using UnityEngine;

/// <summary>
/// オーダーリザルトマネージャー
/// </summary>
public class OrderResultManager : SingletonDeletableMonoBehaviour<OrderResultManager>
    , IOrderResultOrderBaseWindowUser
    ,IOrderResultRewardWindowUser
{
    /// <summary>
    /// Tracks one page's horizontal position and slides it one screen width left on each PageNext.
    /// </summary>
    private class ResultPageData
    {
        private UIAnimationController ui_anim_ctrl;
        private Vector2 position;
        private float animation_time;

        public ResultPageData(GameObject _page_object,float _start_x,float _animation_time)
        {
            ui_anim_ctrl = _page_object.GetComponentWithAdd<UIAnimationController>();
            position = new Vector2(_start_x,0.0f);
            // Places the page at its start position at once, without animating.
            _page_object.GetComponent<RectTransform>().anchoredPosition = position;
            animation_time = _animation_time;
        }

        /// <summary>
        /// Reports false while no controller is present.
        /// </summary>
        public bool isAnimationEnd{get{if(null != ui_anim_ctrl){return ui_anim_ctrl.is_end;}return false;}}
        public void PageNext()
        {
            var anim = new ParamUIAnimation();
            var to_position = position;
            // Page i starts at 1920 * i, so after k slides it sits at 1920 * (i - k). Example:
            // page 1 starts at 1920 and reaches 0 after one slide.
            to_position.x -= 1920.0f;
            anim.SetTranslateAnimation(position,to_position,InterpolationType.Cubic);
            anim.SetAnimationTime(animation_time);
            ui_anim_ctrl.RunAnimation(anim);
            // The target is stored at once, so the next slide starts from where this one ends even
            // if the animation is still running.
            position = to_position;
        }
    }

    /// <summary>
    /// 状態遷移
    /// </summary>
    private enum State
    {
        Init,        ///< 初期化
        Main,        ///< メイン
        Finish,      ///< 終了
        ChangeFieldWait,
    }

    /// <summary>
    /// ページデータ
    /// </summary>
    private class PageWindow
    {
        public ResultPageData page;
        public GameObject gameobject;
        public IOrderResultPageUser user;
    }
    private enum Page
    {
        RewqrdWindow,
        Max
    }
    private const string PATH_PREFAB = "Prefabs/OrderMenu/OrderResult";
    private const string PATH_PREFAB_LEVELUP_EFFECT = "2DEffects/Prefab/Emo_105";
    public const string PATH_ROOT = "OrdeResult";
    
    /// <summary>
    /// One entry per Page value, filled by menu_init.
    /// </summary>
    private PageWindow[] a_page_window = new PageWindow[(int)Page.Max];

    private State state;                         ///< 状態
    private GameObject root_gameobject;

    private GameObject level_up_effect_prefab;
    public GameObject levelUpEffectPrefab{get{return level_up_effect_prefab;} }
    /// <summary>
    /// Index of the current page; a value equal to Page.Max means every page has been used.
    /// </summary>
    private int page_count;

    private const float animation_time = 0.3f;

    private OrderResultOrderBaseWindow order_result_order_base_window;
    private OrderResultRewardWindow order_result_reward_window;

    #region MonoMethod
    /// <summary>
    /// Awake
    /// </summary>
	void Awake () 
    {
        SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(0.0f);
        SetParent("UIManager");
        state = State.Init;

        // リソース読み込み
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB,0, 
            (_load_object, _kickback_id) => 
            {
                GameObject load_object = ResourceHolder.GetResource<GameObject>(_load_object);
                root_gameobject = GameObject.Instantiate(load_object);
                set_active_reset();
                menu_init();
                root_gameobject.name = PATH_ROOT;
                SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.OrderResult,root_gameobject);
                root_gameobject.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center , AnchorVert.Center );
                root_gameobject.transform.localScale = new Vector2( UIManager.RelativeUIScale, UIManager.RelativeUIScale );
                SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

                // Starts only after the root is loaded; levelUpEffectPrefab stays null until this
                // callback runs.
                Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB_LEVELUP_EFFECT, 1, 
                    (_load_object_effect, _kickback_id_effect) => 
                    {
                        level_up_effect_prefab = ResourceHolder.GetResource<GameObject>(_load_object_effect);
                    },ResourceManager.ResourceLocation.Auto
                );

                // The fade-in does not wait for the effect prefab to load.
                SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();

            },ResourceManager.ResourceLocation.Auto
        );
	}

    /// <summary>
    /// Base and RewardWindow are made visible and the popup windows hidden. Each named child must
    /// exist, since .gameObject on a missing Find result throws.
    /// </summary>
    private void set_active_reset()
    {
        root_gameobject.SetActive(true);
        root_gameobject.transform.Find("Base").gameObject.SetActive(true);
        root_gameobject.transform.Find("RewardWindow").gameObject.SetActive(true);
        root_gameobject.transform.Find("BuyPopupWindow").gameObject.SetActive(false);
        root_gameobject.transform.Find("LinkLvupWindow").gameObject.SetActive(false);
    }

	/// <summary>
    /// Win初期化
    /// </summary>
	private void menu_init()
    {
        order_result_order_base_window = root_gameobject.transform.Find("Base").gameObject.GetComponent<OrderResultOrderBaseWindow>();
        order_result_order_base_window.Initialize(this);
        order_result_order_base_window.Show();

        // Names are indexed by Page value and must stay in step with that enum.
        string[] window_name = new string[(int)Page.Max]
        {
            "RewardWindow"
            };

        for(int i = 0;i < (int)Page.Max;++i)
        {
            GameObject window = root_gameobject.transform.Find(window_name[i]).gameObject;
            a_page_window[i] = new PageWindow();
            a_page_window[i].page = new ResultPageData(window,1920.0f * i,animation_time);
            a_page_window[i].gameobject = window;
        }

        // The reward window serves as its page's user, so its IsCanNextPage and
        // OrderResultPage_NextPage decide page advances.
        order_result_reward_window = root_gameobject.transform.Find(window_name[(int)Page.RewqrdWindow]).gameObject.GetComponent<OrderResultRewardWindow>();
        order_result_reward_window.Initialize(this);
        a_page_window[(int)Page.RewqrdWindow].user = order_result_reward_window;

        order_result_order_base_window.Reset();
	}

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        switch (state)
        {
            case State.Init:
                state = State.Main;
            break;

            case State.Main:
                {
                    // The root loads asynchronously; until the callback runs, Main does nothing.
                    if (null == order_result_order_base_window)
                    {
                        break;
                    }

                    // page_count is a valid index here because reaching Page.Max switches the
                    // state to Finish.
                    if (order_result_order_base_window.isPageNext && a_page_window[page_count].user.IsCanNextPage())
                    {
                        page_next();
                        order_result_order_base_window.Reset();
                    }
                }
                break;

            case State.Finish:
                finish();
            break;
            case State.ChangeFieldWait:
                break;
        }
    }

    #endregion

    #region RewardWindowAboutMethod
    /// <summary>
    /// ページ送り
    /// </summary>
    private void page_next()
    {
        // The page user can refuse the advance, which leaves everything unchanged. With Page.Max
        // at 1, the first accepted advance goes straight to Finish without sliding.
        if (a_page_window[page_count].user.OrderResultPage_NextPage())
        {
            page_count++;
            if (page_count >= (int)Page.Max)
            {
                state = State.Finish;
            }
            else
            {
                for(int i = 0; i < (int)Page.Max;++i)
                {
                    a_page_window[i].page.PageNext();
                }
            }
        }
    }

    /// <summary>
    /// Ignores the press once every page has been used.
    /// </summary>
    public void OnSellButton()
    {
        if (page_count >= a_page_window.Length) 
        {
            return;
        }
        a_page_window[page_count].user.OnSellButton();
    }
    #endregion

    /// <summary>
    /// 終了
    /// </summary>
    private void finish()
    {
        // Teardown order is: fade, the reward window's Finish, destroy the root, release both
        // cached holders, then request the field.
        SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(0.0f);

        order_result_reward_window.Finish();
        Destroy(root_gameobject);

        var resource_holder_level_up_effect = Singleton<ResourceManager>.Instance.GetCacheResourceHolder(PATH_PREFAB_LEVELUP_EFFECT);
        if(null != resource_holder_level_up_effect)
        {
            resource_holder_level_up_effect.Dispose();
        }

        var resource_holder = Singleton<ResourceManager>.Instance.GetCacheResourceHolder(PATH_PREFAB);
        if(null != resource_holder)
        {
            resource_holder.Dispose();
        }

        // ゲームに帰るためにFieldEnter
        SingletonMonoBehaviour<OrderManager>.Instance.RequestSetFinishReturnFieldId();
        // Enters the order's jump field. The first callback changes the scene to the field; the
        // second resets the field jump and goes to the main menu.
        SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(SingletonMonoBehaviour<OrderManager>.Instance.jumpFieldId
            ,FieldPlayerSpawnID.Invalid
            ,
            () => 
            {
                SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
            },
            () => 
            {
                SingletonMonoBehaviour<OrderManager>.Instance.ResetFieldJump();
                SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
            }
        );
        // ChangeFieldWait does nothing, so finish runs only once.
        state = State.ChangeFieldWait;
	}

    #region Manager以外が呼ぶメソッド

    /// <summary>
    /// Starts the result music and plays a one-shot sound effect on top of it.
    /// </summary>
    public void PlayBGM()
    {
        // BGMを再生
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(SoundManager.BGM_SYS_RESULT,0.0f);
        // 教会の祭壇の鐘の音を流す
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_NEWRECORD);
    }

    public void StopBGM()
    {
        // BGMを停止
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1.0f, true);
    }

    /// <summary>
    /// 売るボタンの制御をオーダーベースへ伝える
    /// </summary>
    /// <param name="_use">true:使う</param>
    public void SetUseSellButton(bool _use)
    {
        // Needs the root loaded, since the base window is only assigned in menu_init.
        order_result_order_base_window.SetUseSellButton(_use);
    }

    #endregion
}
