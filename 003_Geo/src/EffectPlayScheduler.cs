/*
 * Plays already generated effects after a delay. RegisterEffect stores an effect id with a wait in
 * seconds. Each Update adds the frame time to every entry, plays those whose time has reached
 * their wait and then drops them, so each registration plays once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPlayScheduler
{
	private class EffectScheduler
	{
		private readonly int effect_id;

		public float interval_time_sec;
		
		private float current_time_sec;

		public EffectScheduler( int _effect_id, float _interval_sec )
		{
			effect_id = _effect_id;
			interval_time_sec = _interval_sec;
			current_time_sec = 0.0f;
		}

		public bool isMatch
		{
			get
			{
				// A wait of 0 or less plays on the first Update after registration.
				return current_time_sec >= interval_time_sec;
			}
		}
		
		public bool Update()
		{
			current_time_sec += Time.deltaTime;
			
			if( isMatch )
			{
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( effect_id );
				return true;
			}
			return false;
		}
	}

	List< EffectScheduler > effect_schedulers = new List<EffectScheduler> ();
	List< EffectScheduler > remove_targets = new List<EffectScheduler> ();

	public EffectPlayScheduler( )
	{
	}

	public void Update()
	{
		if( effect_schedulers.Count <= 0 )
			return;
		
		for( int i = 0;i < effect_schedulers.Count;i++ )
		{
			var t_is_play = effect_schedulers[i].Update();
			if( t_is_play )
				remove_targets.Add( effect_schedulers[i] );
		}
		
		// Played entries are collected first and removed after the loop, so the list is not
		// changed while it is being indexed.
		if( remove_targets.Count <= 0 )
			return;

		for( int i = 0;i < remove_targets.Count; i++ )
		{
			effect_schedulers.Remove( remove_targets[i] );
		}
		remove_targets.Clear( );
	}

	public void RegisterEffect( int _effect_id, float _interval_time_sec )
	{
		effect_schedulers.Add( new EffectScheduler( _effect_id, _interval_time_sec ) );
	}
}
