/// <summary>
/// Keeps track of which forge menu is open in currentForgeType and routes show, hide, update and
/// credit refresh calls to its manager. Awake creates the ForgeCommManager instance, and Update
/// ticks the craft, dismantle, improve and enchant managers every frame but the grade-up manager
/// only while GradeUp is current; that manager is created in Show and deleted on close. Show
/// ignores None and the type already current, and appends callback_close_event to the caller's
/// close callback, so closing deletes a grade-up instance and resets the type to None.
/// SceneInitalize hides the open menu and resets the type; credit refresh skips Enchant.
/// </summary>
public class ForgeManager : SingletonMonoBehaviour<ForgeManager>
{
	public delegate void CallbackClose();
	
	#region SubClass
	public enum ForgeType
	{
		None = 0,
		GradeUp,
		Craft,
		Dismantle,
		Improve,
		Enchant,
	}
	#endregion
	
	#region Property
	public ForgeType currentForgeType{ get; private set; }
	#endregion
	
	#region UnityMethod
	private void Awake()
	{
		SetParent("UIManager");
		currentForgeType = ForgeType.None;
		SingletonMonoBehaviour<ForgeCommManager>.Instance.Create();
	}
	
	private void Start()
	{}
	
	private void Update()
	{
		Singleton<ArmsCraftManager>.Instance.Update();
		Singleton<ArmsDismantleManager>.Instance.Update();
		Singleton<ArmsImproveManager>.Instance.Update();
		Singleton<ArmsSkillEnchantManager>.Instance.Update();
		switch( currentForgeType )
		{
		case ForgeType.GradeUp: SingletonDeletable<ArmsGradeUpMenuManager>.Instance.Update(); break;
		}
	}
	#endregion
	
	public void SceneInitalize()
	{
		switch( currentForgeType )
		{
		case ForgeType.GradeUp:	if( SingletonDeletable<ArmsGradeUpMenuManager>.IsEntityInstance ) SingletonDeletable<ArmsGradeUpMenuManager>.Instance.Hide(); break;
		case ForgeType.Craft:		if( Singleton<ArmsCraftManager>.Instance.IsOpenMenu ) Singleton<ArmsCraftManager>.Instance.Hide(); break;
		case ForgeType.Dismantle:	if( Singleton<ArmsDismantleManager>.Instance.IsOpenMenu ) Singleton<ArmsDismantleManager>.Instance.Hide(); break;
		case ForgeType.Improve:		if( Singleton<ArmsImproveManager>.Instance.IsOpenMenu ) Singleton<ArmsImproveManager>.Instance.Hide(); break;
		case ForgeType.Enchant:		if( Singleton<ArmsSkillEnchantManager>.Instance.IsOpenMenu ) Singleton<ArmsSkillEnchantManager>.Instance.Hide(); break;
		default: return;
		}
		currentForgeType = ForgeType.None;
	}
	
	public void Show( ForgeType _forge_type, CallbackClose _calback_close )
	{
		if( currentForgeType == _forge_type ) return;
		_calback_close += callback_close_event;
		switch( _forge_type )
		{
		case ForgeType.GradeUp:		SingletonDeletable<ArmsGradeUpMenuManager>.CreateInstance(); SingletonDeletable<ArmsGradeUpMenuManager>.Instance.Show( _forge_type, _calback_close);break;
		case ForgeType.Craft:		Singleton<ArmsCraftManager>.Instance.AwakeMenu( _calback_close );break;
		case ForgeType.Dismantle:	Singleton<ArmsDismantleManager>.Instance.AwakeMenu( _calback_close );break;
		case ForgeType.Improve:		Singleton<ArmsImproveManager>.Instance.AwakeMenu( _calback_close );break;
		case ForgeType.Enchant:		Singleton<ArmsSkillEnchantManager>.Instance.AwakeMenu( _calback_close );break;
		default: return;
		}
		currentForgeType = _forge_type;
	}
	
	private void callback_close_event() 
	{
		switch( currentForgeType )
		{
		case ForgeType.GradeUp:		SingletonDeletable<ArmsGradeUpMenuManager>.Instance.PreDeleteInstance(); SingletonDeletable<ArmsGradeUpMenuManager>.DeleteInstance();break;
		case ForgeType.Craft: break;
		case ForgeType.Dismantle: break;
		case ForgeType.Improve: break;
		case ForgeType.Enchant: break;
		default: return;
		}
		currentForgeType = ForgeType.None;
	}
	
	/// <summary>フェンリルクレジット表示更新</summary>
	public void UIRefreshTaldavexCredit()
	{
		switch( currentForgeType )
		{
		case ForgeType.GradeUp:	SingletonDeletable<ArmsGradeUpMenuManager>.Instance.UIRefreshTaldavexCredit(); break;
		case ForgeType.Craft:		Singleton<ArmsCraftManager>.Instance.SetTaldavexCredit(); break;
		case ForgeType.Dismantle:	Singleton<ArmsDismantleManager>.Instance.SetTaldavexCredit(); break;
		case ForgeType.Improve:		Singleton<ArmsImproveManager>.Instance.SetTaldavexCredit(); break;
		default: return;
		}
	}
	
}
