/*
 * Keeps, for each voice type id, a list of situation ids the battle may play, and loads and
 * unloads them through the sound manager. SetActionVoice registers ids and can load each one at
 * once. StartLoad requests every registered voice, IsEndLoad is polled until they are ready, and
 * StartUnLoad unloads them all and forgets the registry. PlayVoice forwards a play request.
 */
using System.Collections.Generic;
using UnityEngine;

///バトル中のボイス再生を管理してるクラスです
public class PlayerBattleVoiceEvent {
//==============================================================
	Dictionary< int,List<int>>	dic_voice_id	= new Dictionary< int, List<int> >();

//==============================================================
	public VoicePlayOperation PlayVoice( int _voice_type_id , int _situation_id ){
		VoicePlayOperation	_voice_player	= SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice( _voice_type_id , _situation_id);
		return _voice_player;
	}


	/// <summary>
	/// Repeated calls never add the same type and situation pair twice. With _is_moment_load false,
	/// a pair is loaded only later, by StartLoad.
	/// </summary>
	public void SetActionVoice( int _voice_type_id , int[] _a_use_situation_id , bool _is_moment_load ){


		//使用するシチュエーションIDをボイスのタイプIDで分ける
		if( _a_use_situation_id == null || _a_use_situation_id.Length == 0 ){
			return;//使用するボイスは無い
		}

		if( _voice_type_id == 0 ){
			return;//ミスったので無視しちゃいます
		}

		List<int>	use_voice_id_list;
		// Creates the list on first use of a voice type, so later calls append to the same list.
		if( !dic_voice_id.TryGetValue( _voice_type_id , out use_voice_id_list ) ){
			use_voice_id_list	= new List<int>();
			dic_voice_id[ _voice_type_id ]	= use_voice_id_list;
		}


		for( int cnt_id = 0 ; cnt_id < _a_use_situation_id.Length ; cnt_id ++ ){
			int use_situation_id	= _a_use_situation_id[ cnt_id ];
			if( use_situation_id == 0 ){
				continue;//無しはキャストしない
			}

			if( use_voice_id_list.Contains( use_situation_id ) ){
				continue;//既に入っている
			}
			use_voice_id_list.Add( use_situation_id );

			if( _is_moment_load ){
				SingletonMonoBehaviour<SoundManager>.Instance.LoadVoice( _voice_type_id , use_situation_id );
			}
		}
	}

		

	public void StartLoad(){

		Dictionary< int , List<int> >.Enumerator	enumerator_dic	= dic_voice_id.GetEnumerator();
		while( enumerator_dic.MoveNext() ){
			int			use_voice_type_id	= enumerator_dic.Current.Key;
			List<int>	list_use_situation_id	= enumerator_dic.Current.Value;
			for( int cnt_id = 0 ; cnt_id < list_use_situation_id.Count ; cnt_id ++ ){
				// Requests every listed pair, including ones SetActionVoice already loaded with
				// _is_moment_load.
				SingletonMonoBehaviour<SoundManager>.Instance.LoadVoice(use_voice_type_id , list_use_situation_id[ cnt_id ] );
			}
		}
	}

	public bool IsEndLoad(){
		Dictionary< int , List<int> >.Enumerator	enumerator_dic	= dic_voice_id.GetEnumerator();
		while( enumerator_dic.MoveNext() ){
			int			use_voice_type_id	= enumerator_dic.Current.Key;
			List<int>	list_use_situation_id	= enumerator_dic.Current.Value;
			for( int cnt_id = 0 ; cnt_id < list_use_situation_id.Count ; cnt_id ++ ){
				// Any voice not loaded while sound loads are still running makes this method report
				// false; one whose load ended without it (no voice, missing file) does not hold it.
				if( !SingletonMonoBehaviour<SoundManager>.Instance.IsEndLoadVoice( use_voice_type_id , list_use_situation_id[ cnt_id ] )
				&& !SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd ){
					return false;
				}
			}
		}
		// An empty registry reports true at once.
		return true;
	}

	public void StartUnLoad(){
		Dictionary< int , List<int> >.Enumerator	enumerator_dic	= dic_voice_id.GetEnumerator();
		while( enumerator_dic.MoveNext() ){
			int			use_voice_type_id	= enumerator_dic.Current.Key;
			List<int>	list_use_situation_id	= enumerator_dic.Current.Value;
			for( int cnt_id = 0 ; cnt_id < list_use_situation_id.Count ; cnt_id ++ ){
				SingletonMonoBehaviour<SoundManager>.Instance.UnloadVoice(use_voice_type_id , list_use_situation_id[ cnt_id ] );
			}
		}
		// Clearing after unloading means a later StartLoad loads nothing until SetActionVoice is
		// called again.
		dic_voice_id.Clear();
	}


	private	bool	is_enable_use_voice_player(  int _player_id ){
		//プレイヤーが操作対象ならOK
		if( SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId == _player_id ){
			return true;
		}
		return false;
	}

}
