/*
 * Debug keys 1 to 4 play the player's damage motions at the Light, Midium, Heavy and UltraHeavy
 * levels, with GuardLevel.NONE and a random horizontal direction. Start takes the player
 * controller from GameManager.Instance and its DamageManager operation unit, so
 * GameManager.Instance must exist when Start runs.
 */
using UnityEngine;

using Geo.Common;
using Geo.Common.GameParameter;

public class ForTestDamageMotion
  : MonoBehaviour
{
    private const string DEBUG_CAPTION_RECOVER = "Recover";

    private PlayerController player_controller;
    private IDamageManager damage_manager;


    private void Start()
    {
        player_controller = GameManager.Instance.playerController;

        damage_manager = player_controller.GetOperationUnit< IDamageManager >( OperationUnitType.DamageManager );
    }

    void Update()
    {
        if (player_controller == null) return;
        // A new direction is drawn every frame, with x and z each in -1..1 and y at 0. It is not
        // normalized, so its length ranges from 0 to about 1.41.
        var rand_dir = new Vector3( Random.Range( -1.0f, 1.0f ), 0, Random.Range( -1.0f, 1.0f ) );

        if ( Input.GetKeyDown( KeyCode.Alpha1 ))
		{
            damage_manager.PlayDamageEventMotion( DamageLevel.Light, GuardLevel.NONE, rand_dir);
        }                                                                                                            
		if ( Input.GetKeyDown( KeyCode.Alpha2 ))
		{                                                                                                            
            damage_manager.PlayDamageEventMotion( DamageLevel.Midium, GuardLevel.NONE, rand_dir );
        }                                                                                                            
		if ( Input.GetKeyDown( KeyCode.Alpha3 ))
		{                                                                                        
            damage_manager.PlayDamageEventMotion( DamageLevel.Heavy, GuardLevel.NONE, rand_dir );
        }                                                                                                            
		if ( Input.GetKeyDown( KeyCode.Alpha4 ))
		{                                                                                        
            damage_manager.PlayDamageEventMotion( DamageLevel.UltraHeavy, GuardLevel.NONE, rand_dir );
        }
    }
}
