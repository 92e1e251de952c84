/*
 * Shows an arms item's skills as a row of skill buttons, each flagged New or Up against a
 * comparison collection, and falls back to a message when no row counts as available. Initialize
 * must run first: it creates the shared blink animation for the New and Up markers, disables every
 * button and sets is_finish_initialize, which Update checks before animating. SetData then lays
 * the current skills onto the rows in order.
 */
using System;
using UnityEngine;
using WordsAndText;

/// <summary>鍛冶画面用要素パーツ：達人技追加：クラス</summary>
public class ForgeElementSkillInstall : MonoBehaviour 
{
	[Serializable]
	class ForgeSkillInstallItem
	{
	    [SerializeField]public GameObject gobjRoot; //!上矢印の上を含むroot(余計なもの、たとえばNewを非表示にしない)
	    [SerializeField]public EquipSkillButton skillButton; //!オールインワンのスキルボタン
	    [SerializeField]public GameObject gobjIconUpRoot; //!上矢印画像が入ってるだけの場所
	    [SerializeField]public GameObject gobjIconNewRoot;//!Newアイコンが入っているだけの場所
	    [SerializeField]public UnityEngine.UI.Text textIconNew;//!Newアイコンテキスト
	}

	/// <summary>
	/// Local result of the skill comparison in SetData; its value decides which marker root is
	/// shown.
	/// </summary>
	enum CompareResult
	{
	    NoChange = 0, //!変化なし
	    EarnNewSkill = 1, //!新規スキル
	    LevelUp = 2, //!レベルが上がってる
	}

	const float ANIMATION_TIME = 0.5f;
	const float START_ALPHA = 0.0f;
	const float GOAL_ALPHA = 1.0f;

	[SerializeField] GameObject gobj_root;//!< ルートGameObject
	[SerializeField] UnityEngine.UI.Text text_message;//!< 達人技がなかった時のメッセージテキスト

	[SerializeField] ForgeSkillInstallItem[] a_skill_install_item = new ForgeSkillInstallItem[0];//!< スキルインストールアイテム
    bool is_finish_initialize;//初期化が終わったか
	BlinkAlphaAnimation alpha_animation_new_object;//!<new表示の点滅オブジェクト

    /// <summary>初期化</summary>
    public void Initialize()
    {
		alpha_animation_new_object = new BlinkAlphaAnimation( ANIMATION_TIME );
		for(int i = 0; i < a_skill_install_item.Length; i++)
        {
			ForgeSkillInstallItem item = a_skill_install_item[i];
        	item.textIconNew.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.NEW_Large );
			// The CanvasGroups on the marker roots are what the blink animation fades.
			CanvasGroup new_cg = item.gobjIconNewRoot.GetComponentWithAdd<CanvasGroup>();
			var new_animationparam_object = new BlinkAlphaAnimationParam<CanvasGroup>(new_cg, START_ALPHA, GOAL_ALPHA);
			alpha_animation_new_object.AddAnimationParam( new_animationparam_object );
			//upのほう
			CanvasGroup up_cg = item.gobjIconUpRoot.GetComponentWithAdd<CanvasGroup>();
			var up_animation_param_object = new BlinkAlphaAnimationParam<CanvasGroup>(up_cg, START_ALPHA, GOAL_ALPHA);
			alpha_animation_new_object.AddAnimationParam( up_animation_param_object );
			// Buttons start disabled here; SetData changes the skill they show but does not call
			// SetEnable.
			item.skillButton.SetEnable(false);
			}
        is_finish_initialize = true;
    }

	void Update()
	{
        // Guards against updating before Initialize has created the animation.
        if (!is_finish_initialize) { return; }
				//! 通知用アルファアニメーション更新
			alpha_animation_new_object.UpdateAnimation();
		}

	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_visible)
	{
		gobj_root.SetActive(_is_visible);
	}

    /// <summary>
    /// スキルパラメータ表示部
    /// </summary>
    /// <param name="_current">表示するスキル</param>
    /// <param name="_compare">UP・新規表示用の比較対象</param>
	public void SetData(ArmsSkillCollection _current, ArmsSkillCollection _compare)
    {
        if (_current == null) { return; }

        // Counts the shown rows whose button reports isVisible; this count decides the no-skill
        // message below.
        int avaiable_count = 0;
        for (int i = 0; i < a_skill_install_item.Length; i++)
        {
			ForgeSkillInstallItem item = a_skill_install_item[i];
            // Rows beyond the skill count are hidden and take no part in the count.
            if (_current.armsSkills.Length <= i)//パラメータよりUIのほうが多い時
            {
				item.gobjRoot.SetActive(false);
                continue;
            }

			item.gobjRoot.SetActive(true);
			EquipSkill setting_skill = _current.armsSkills[i];
			if(item.skillButton.isVisible)
			{
				++avaiable_count;
			}

			CompareResult compare_result = CompareResult.NoChange;
			EquipSkill compare_skill = null;
			// Without a comparison collection every row stays NoChange. With one, a skill Id
			// missing from it gives EarnNewSkill, and a lower compared level gives LevelUp; for
			// example, compared Lv 2 against current Lv 3 gives LevelUp, while an equal or higher
			// compared level stays NoChange.
			if(_compare!=null)
			{
				compare_skill = _compare.GetEquipArmsSkill(setting_skill.skillData.Id) ;
				if(compare_skill==null)
				{
					compare_result = CompareResult.EarnNewSkill;
				}
				else if(compare_skill.skillData.Lv<setting_skill.skillData.Lv)
				{
					compare_result = CompareResult.LevelUp;
				}
			}
			IEquipSkillData compare_data = compare_skill != null ? compare_skill.skillData : null;
			//名前とスキルレベル変更
			item.skillButton.ChangeSkill(setting_skill, setting_skill.skillData, compare_data);
			switch (compare_result)
			{
				case CompareResult.NoChange:
					item.gobjIconUpRoot.SetActive(false);
					item.gobjIconNewRoot.SetActive(false);
					break;
				case CompareResult.LevelUp:
					item.gobjIconUpRoot.SetActive(true);
					item.gobjIconNewRoot.SetActive(false);
					break;
				case CompareResult.EarnNewSkill:
					item.gobjIconUpRoot.SetActive(false);
					item.gobjIconNewRoot.SetActive(true);
					break;
			}
        }

		// The message text is set only when needed, but its object is shown or hidden on every
		// call, so a count of zero shows it and any positive count hides it.
		bool skill_cannot_choice = avaiable_count<=0;
		//使える個数が0ならあのメッセージを出す
		if(skill_cannot_choice)
		{
			text_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.HasNotArmsSkill );
		}
		text_message.gameObject.SetActive(skill_cannot_choice);
    }

}
