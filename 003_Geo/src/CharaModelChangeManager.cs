/*
 * Runs one model load at a time on the shared mannequin. ModelChange starts a load only when none
 * is pending; otherwise it stores the request, and each newer request overwrites the stored one,
 * so only the latest is kept. Update polls the mannequin every frame. When the load finishes,
 * Update either starts the stored request, or it resets the player control target, shows the model
 * and plays the city idle motion.
 */
using Geo.Common.Packet.Utility;
using Geo.Common.Player;
using UnityEngine;

public class CharaModelChangeManager : SingletonDeletableMonoBehaviour<CharaModelChangeManager>
{
	public bool isLoadEnd
	{
		get;
		private set;
	}
	private LooksParameters.SexTypeCode current_load_sex_type;
	private int stack_load_player_id;
	private LooksParameters.SexTypeCode stack_load_sex_type;
	private bool is_stack;
	private void Awake()
	{
		base.SetParent("CharaSelectSceneManager");
		this.isLoadEnd = true;
		this.is_stack = false;
	}
	private void Start()
	{
	}
	private void Update()
	{
		if (!this.isLoadEnd)
		{
			if (SingletonMonoBehaviour<GameManager>.Instance.mannequin.isLoadEnd)
			{
				this.isLoadEnd = true;
				if (this.is_stack)
				{
					this.is_stack = false;
					// The stored request starts at once, and the return skips showing the model
					// that has just finished loading.
					this.ModelChange(this.stack_load_player_id, this.stack_load_sex_type);
					return;
				}
				SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.ResetTargetTransform();
				SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(true, false);
				SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetIdleMotionCity();
			}
		}
	}
	/// <summary>
	/// Hides the current model and then loads one from a looks parameter set whose only assigned
	/// field here is the sex type.
	/// </summary>
	public void ModelChange(int _player_id, LooksParameters.SexTypeCode _sex_type)
	{
		if (!this.isLoadEnd)
		{
			this.is_stack = true;
			this.stack_load_player_id = _player_id;
			this.stack_load_sex_type = _sex_type;
			return;
		}
		this.isLoadEnd = false;
		this.current_load_sex_type = _sex_type;
		this.SetVisibleModel(false);
		PlayerLooksPacketParameter looksPacketParameter = new PlayerLooksPacketParameter();
		LooksParameters looksParameters = new LooksParameters();
		looksParameters.SexType = this.current_load_sex_type;
		looksPacketParameter.SetLooksParameters(looksParameters);
		SingletonMonoBehaviour<GameManager>.Instance.mannequin.LoadModel(looksPacketParameter);
	}
	public void SetVisibleModel(bool _visible)
	{
		// Does nothing while the mannequin has no model, for example before the first load
		// finishes.
		if (!SingletonMonoBehaviour<GameManager>.Instance.mannequin.isExistModel)
		{
			return;
		}
		SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(_visible, false);
	}
}
