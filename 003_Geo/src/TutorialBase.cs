/*
 * Base for a scripted tutorial that an outside manager drives through Update and the virtual On*
 * hooks, which do nothing unless a subclass overrides them. Subclasses name their navigation
 * groups through GetNavigationGroupId. LoadVoice turns those groups into voice ids and starts
 * loading them. IsEndLoadVoice and UnloadVoice reuse the same stored list, so LoadVoice must run
 * first. EndTutorial hands control back to the TutorialManager singleton.
 */
using System.Collections.Generic;

public abstract class TutorialBase
{
	/// <summary>
	/// Accumulated voice ids; null until AddVoiceIds first runs, and duplicates are kept.
	/// </summary>
	private int[] voice_ids;

	public abstract void Update();

	public abstract void OnFinalizeTutorial();

	protected abstract int[] GetNavigationGroupId();

	protected void EndTutorial()
	{
		SingletonMonoBehaviour<TutorialManager>.Instance.EndTutorial();
	}

	/// <summary>
	/// Returns true only for Title and Briefing; subclasses may override to change the list.
	/// </summary>
	public virtual bool IsEndTutorialSceneChange(Scenes _change_next_scene)
	{
		switch (_change_next_scene)
		{
		case Scenes.Title:
		case Scenes.Briefing:
			return true;
		}
		return false;
	}

	protected void LoadVoice()
	{
		// Appends rather than replaces, so calling LoadVoice twice stores each id a second time.
		AddVoiceIds(create_array_voice_ids());
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return;
		}
		foreach (int voice_id in voice_ids)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Load2dVoice(voice_id, voice_id);
		}
	}

	protected bool IsEndLoadVoice()
	{
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return true;
		}
		bool result = true;
		// Checks every id without stopping early; one unfinished id makes the result false.
		foreach (int voice_id in voice_ids)
		{
			if (!SingletonMonoBehaviour<SoundManager>.Instance.IsLoadEnd2dVoice(voice_id, voice_id))
			{
				result = false;
			}
		}
		return result;
	}

	protected void UnloadVoice()
	{
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return;
		}
		foreach (int voice_id in voice_ids)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(voice_id, voice_id);
		}
	}

	/// <summary>
	/// Collects every nonzero voice_id from the navigation texts of each group and skips groups
	/// with no texts. Returns null only when the subclass gives no group array, and an empty array
	/// when no text has a voice.
	/// </summary>
	private int[] create_array_voice_ids()
	{
		int[] navigation_group_Id = GetNavigationGroupId();
		if (navigation_group_Id == null)
		{
			return null;
		}
		List<int> voice_id_list = new List<int>();
		foreach (int id in navigation_group_Id)
		{
			NavigationText[] navigationTexts = Singleton<TextDataManager>.Instance.GetNavigationTexts(id);
			if (navigationTexts == null)
			{
				continue;
			}
			foreach (NavigationText navigationText in navigationTexts)
			{
				if (navigationText.voice_id != 0)
				{
					voice_id_list.Add(navigationText.voice_id);
				}
			}
		}
		return voice_id_list.ToArray();
	}

	public void AddVoiceIds(int[] _add_voice_ids)
	{
		List<int> voice_id_list = new List<int>();
		if (voice_ids != null)
		{
			foreach (int voice_id in voice_ids)
			{
				voice_id_list.Add(voice_id);
			}
		}
		if (_add_voice_ids != null)
		{
			foreach (int voice_id in _add_voice_ids)
			{
				voice_id_list.Add(voice_id);
			}
		}
		voice_ids = voice_id_list.ToArray();
	}

	public virtual void OnActionComboA()
	{
	}

	public virtual void OnActionComboB()
	{
	}

	public virtual void OnActionComboEat()
	{
	}

	public virtual void OnActionJump()
	{
	}

	public virtual void OnActionAim()
	{
	}

	public virtual void OnActionChangeArms()
	{
	}

	public virtual void OnActionShotNormal()
	{
	}

	public virtual void OnActionChargeFinish()
	{
	}

	public virtual void OnEnemyDead(int _enemy_pop_group_id)
	{
	}

	public virtual void OnEnemyExit(int _enemy_pop_group_id)
	{
	}

	public virtual void OnEventId(int _event_id)
	{
	}

	public virtual void OnChangeSkillPanels()
	{
	}
}
