using UnityEngine;

/// <summary>
/// Returns whether playback may go ahead.
/// </summary>
public delegate bool CallBackCheckPlayable();

public delegate void CallBackPlaySe( int _se_id, Vector3 _position, float _volume );

public delegate void CallbackCameraShake( int _shake_id, Vector3 _position );

public delegate void CallbackEmitProjectile( int _projectile_id, Vector3 _position, Quaternion _rotation );

public delegate void CallbackFieldEventArea( FieldEventAreaID _field_event_area_id );

public delegate void CallbackFinishFpsChecker( float _fps );

public delegate void CallbackMemorizeEffectAtTimeline( int _sub_id, int _generate_id, bool _is_loop );

public delegate void CallbackOptionControlPanelButtonDefault();

public delegate void CallbackOptionControlPanelButtonOk();

public delegate void CallbackOptionRadioTab( OptionMenuType _option_type_before, OptionMenuType _option_type_after );

public delegate void CallbackPlayVoice( int _voice_id );

public delegate void CallbackRemoveMemorizedEffect( int _sub_id );

public delegate void ChangeAvatar( Geo.Common.GameParameter.AvatarType _avatar_type );

public delegate void ChangeLooks( LooksAvatarType _looks_avatar_type );

/// <summary>
/// Hands over the new object together with the pop id and group id it was spawned for.
/// </summary>
public delegate void CreateEnemyCallback( GameObject _game_obj, Puppeteer _puppeteer, EnemyID _enemy_id, int _pop_id, int _group_id );

public delegate void CreateNpcCallback( int _npc_id, NpcController _npc_controller );

public delegate void EquipButtonCallbackEvent( EquipButton _button );
