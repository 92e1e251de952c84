using UnityEngine;

/// <summary>
/// Returns whether playback may go ahead.
/// </summary>
#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate bool CallBackCheckPlayable();
#endif

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallBackPlaySe( int _se_id, Vector3 _position, float _volume );
#endif

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallbackCameraShake( int _shake_id, Vector3 _position );
#endif

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallbackEmitProjectile( int _projectile_id, Vector3 _position, Quaternion _rotation );
#endif

public delegate void CallbackFieldEventArea( FieldEventAreaID _field_event_area_id );

public delegate void CallbackFinishFpsChecker( float _fps );

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallbackMemorizeEffectAtTimeline( int _sub_id, int _generate_id, bool _is_loop );
#endif

public delegate void CallbackOptionControlPanelButtonDefault();

public delegate void CallbackOptionControlPanelButtonOk();

public delegate void CallbackOptionRadioTab( OptionMenuType _option_type_before, OptionMenuType _option_type_after );

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallbackPlayVoice( int _voice_id );
#endif

#if false // stands also in EffectTimeLine.cs, beside its caller; that copy is built
public delegate void CallbackRemoveMemorizedEffect( int _sub_id );
#endif

public delegate void ChangeAvatar( Geo.Common.GameParameter.AvatarType _avatar_type );

public delegate void ChangeLooks( LooksAvatarType _looks_avatar_type );

/// <summary>
/// Hands over the new object together with the pop id and group id it was spawned for.
/// </summary>
#if false // stands also in aboutenemycreatemodel.cs, beside its caller; that copy is built
public delegate void CreateEnemyCallback( GameObject _game_obj, Puppeteer _puppeteer, EnemyID _enemy_id, int _pop_id, int _group_id );
#endif

#if false // stands also in NpcCreator.cs, beside its caller; that copy is built
public delegate void CreateNpcCallback( int _npc_id, NpcController _npc_controller );
#endif

public delegate void EquipButtonCallbackEvent( EquipButton _button );
