/*
 * Maps emotion buttons to action IDs for the controlled player. InitConfig fills the map from
 * PlayerPrefsManager, and GetEmotionAction answers only for Emotion1 to Emotion4, returning 0 for
 * any other button or an unmapped slot.
 */
using System.Collections.Generic;
using static ActionButtons;
/// <summary>
/// エモーションボタンの情報
/// </summary>
public class SlotConfig
{
	/// <summary>
	/// InitConfig's out argument replaces this dictionary outright, so the comparer given here
	/// applies only until then.
	/// </summary>
	Dictionary<ACTION_BUTTONS, int> dic_emotion_slot_data = new Dictionary<ACTION_BUTTONS, int>(new DicActionButtonCompare());

	public SlotConfig()
	{

	}
	
	/// <summary>
	/// 初期値に設定をする
	/// </summary>
	public void InitConfig()
	{
		// コントロールしてるプレイヤーのid取得
		int id = GameManager.Instance.controlPlayerId;

		// 前回のデータクリア
		dic_emotion_slot_data.Clear();

		// エモートスロットのデータ取得
		Singleton<PlayerPrefsManager>.Instance.InitEmotionSlot(id, out dic_emotion_slot_data);
	}

	/// <summary>
	/// エモートを取得
	/// </summary>
	/// <param name="_button"></param>
	/// <returns></returns>
	public int GetEmotionAction(ACTION_BUTTONS _button)
	{
		switch (_button)
		{
			case ACTION_BUTTONS.Emotion1:
			case ACTION_BUTTONS.Emotion2:
			case ACTION_BUTTONS.Emotion3:
			case ACTION_BUTTONS.Emotion4:
				int action_id;
				if (dic_emotion_slot_data.TryGetValue(_button, out action_id))
				{
					return action_id;
				}
				break;
		}

		return 0;
	}
}
