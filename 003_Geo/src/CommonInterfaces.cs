/*
 * Declares the contracts through which game components are driven without depending on their
 * concrete classes: arms controllers, receivers of area shadow colors, attack collision emission
 * parameters, camera shake and camera suppression, a character-creation popup, and the parts of
 * the community menu. IArmsController extends IPlayerOperationUnit, so an arms controller is also
 * a player operation unit, and it exposes an IAreaShadowUser so shadow color changes can be passed
 * on to the arms. All members are declarations only; behaviour lives in the implementing classes.
 */
using UnityEngine;

public interface IAreaShadowUser
{
	void OnChangeShadowColor( int _property_id, Color _shadow_color );
}

public interface IArmsController : IPlayerOperationUnit
{
	Vector3 muzzle { get; }
	bool isCanVisible { get; }
	IAreaShadowUser areaShadowUser { get; }

	void SetArmsTransform( Transform _transform );
	void SetLayerType( Layer.Type _type );
	void SetActive( bool _is_active );
	void SetDefaultState( ArmsMotion.ARMS_FORM _arms_form, Transform _offset );
	void SetArmsBase( BLADE_TYPE _type, bool _is_red_core );
	void ChangeArmsPart( ArmsStructure.PARTS_TYPE _parts_type, int _model_id );
	void CancelStructure();
	/// <summary>
	/// The 1f speed default belongs to this interface signature, so calls made through an
	/// IArmsController reference get 1f whatever default an implementation declares.
	/// </summary>
	void ChangeArmsForm( ArmsMotion.ARMS_FORM _form, float _speed = 1f );
	void SetChangeFormAnimationSpeed( float _speed );
	void CancelGuard();
	Geo.Common.GameParameter.GuardLevel CurrentShieldMotionType( SHIELD_TYPE _type );
	void ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM _form );
	void PlayArmsEatMotion( ActionControl.EAT_PART _part );
	/// <summary>
	/// Expand and revert take the same blade type and the same 1f speed default, again taken from
	/// this interface for callers that use it.
	/// </summary>
	void ExpandArmsGimmick( BLADE_TYPE _type, float _speed = 1f );
	void RevertArmsGimmick( BLADE_TYPE _type, float _speed = 1f );
	void PlayAragamiShootMotion();
	void PlayBlowBackShootMotion();
	ArmsMotion.ARMS_FORM GetCurrentForm();
	void SetVisible( bool _visible );
	Transform GetMuzzleTransform();
	void Destroy();
}

public interface IAttackCollisionEmitParam
{
	Vector3 offsetPosition { get; }
	Vector3 rotateAngle { get; }
	float radius { get; }
	float height { get; }
	AttackCollisionInfo attackCollisionInfo { get; }
}

public interface ICameraShake
{
	void RunShake( int _shake_id, Vector3 _target_position );
}

public interface ICameraSuppression
{
	/// <summary>
	/// The target and type are passed as a pair, and CameraSuppressionType's Both value combines
	/// Move and Lockon, so one registration can cover both kinds.
	/// </summary>
	void RegisterCameraSuppression( RectTransform _target, CameraSuppressionType _type );
	void UnregisterCameraSuppression( RectTransform _target, CameraSuppressionType _type );
	/// <summary>
	/// Takes a screen position and the kind of suppression being asked about.
	/// </summary>
	bool CheckSuppressionCollision( Vector2 _screen_position, CameraSuppressionType _type );
}

public interface ICharaCreatePopup
{
	void Hide();
}

public interface ICommunityCategoryObject
{
	void SetNewCount( int _count );
	int newCount { get; }
}

public interface ICommunityChildMenu
{
	bool hasNeedUpdateComm { get; }
	bool isFinishedMenu { get; }
	bool isCloseOwnerMenuRequest { get; }

	void InitializeCacheData();
	void Show( bool _use_cache_data );
	void Hide();
	void ListUpdate();
	void FinalizeMenu();
}

public interface ICommunityMenuStateNotifier
{
	void OnChangeButtonState( bool _is_enable_button );
}
