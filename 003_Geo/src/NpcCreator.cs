/*
 * Builds one NPC asynchronously from master data. The constructor starts an async prefab load and
 * requests every nonzero voice id from the begin and end talk texts. The owner must call Update
 * each frame so that voice loading is polled. Creation completes only when both the prefab
 * callback and the voice loading have finished, whichever comes last. on_finish then passes the
 * voice ids and data to the controller, invokes the callback once, and sets IsEndCreate.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.MasterData;

/// <summary>
/// Receives the NPC id and its controller. CreateNpc passes 0 and null when the data is null.
/// </summary>
public delegate void CreateNpcCallback(int _npc_id, NpcController _npc_controller);

/// <summary>
/// NPCを生成するクラス.
/// 指定したデータからモデルの生成に始まる
/// </summary>
public class NpcCreator
{
	// NpcPrefabのパス名.
	private static string PATH_NPC_MODEL = "Character/NPC";

	// NPCのデータ.
	private NpcData npc_data;
	// 生成したNPC.
    private NpcController npc_controller;

    // 生成終了時のコールバック.
    private CreateNpcCallback create_npc_callback;

    // 音声読み込みのフラグ.
    bool is_loaded_voice;

    // NPCパーティの音声IDs.
    private List<int> list_load_npc_voice_ids = new List<int>();


	/// <summary>
	/// 生成が終了したか.
	/// true=終了, flase=生成中
	/// </summary>
	/// <value><c>true</c> if this instance is end create; otherwise, <c>false</c>.</value>
	public bool IsEndCreate { get; private set; }


	// コンストラクタ.
	private NpcCreator( NpcData _npc_data, CreateNpcCallback _create_npc_callback ) {
		this.npc_data = _npc_data;
		this.create_npc_callback = _create_npc_callback;

		// プレハブの読み込み.
		string path_model_file = PATH_NPC_MODEL+"/"+this.npc_data.PathRoot+"/Prefabs/"+this.npc_data.ModelName;
		// Kickback id 0 is passed to the load and comes back in load_async_model_callback, which
		// ignores it.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>
			( path_model_file, 0, this.load_async_model_callback, ResourceManager.ResourceLocation.Auto );

		// NPCの音声のセット
		NpcText[] npc_texts = null;
		npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, _npc_data.NpcBeginTextId);
		if(npc_texts != null)
		{
			foreach(var text in npc_texts)
			{
				int voice_id = text.VoiceId;
				// A voice id of 0 means the text has no voice and is skipped.
				if (voice_id == 0)
				{
					continue;
				}
				this.list_load_npc_voice_ids.Add(voice_id);
			}
		}
		npc_texts = Singleton<TextDataManager>.Instance.GetNpcTexts(NpcTextCategory.Talk, _npc_data.NpcEndTextId);
		if(npc_texts != null)
		{
			foreach(var text in npc_texts)
			{
				int voice_id = text.VoiceId;
				if (voice_id == 0)
				{
					continue;
				}
				this.list_load_npc_voice_ids.Add(voice_id);
			}
		}

		if( this.list_load_npc_voice_ids != null ) {
			foreach( int voice_id in this.list_load_npc_voice_ids ) {
				// Each id is loaded with itself as both arguments. NpcController.Clear unloads the
				// same pair.
				SingletonMonoBehaviour<SoundManager>.Instance.Load2dVoice(voice_id, voice_id);
			}
		}
	}


	// static関数.
	// NPCを生成する.
	public static NpcCreator CreateNpc(NpcData _npc_data, CreateNpcCallback _create_npc_callback) {

		// コールバックがなかったらダメ
		if( _create_npc_callback == null )
			return null;

		// NPCのデータがなかったら.
		if( _npc_data == null ) {
			// 失敗のコールバック.
			_create_npc_callback.Invoke( 0, null ) ;

			return null;
		}

		// インスタンスの生成.
		NpcCreator result = new NpcCreator ( _npc_data, _create_npc_callback );

		return result;
	}

	// インスタンスの毎フレームの更新
	public void Update() {
		// With no voice ids, is_end_load_npc_voice is true on the first Update.
		if (this.is_end_load_npc_voice ()) {
			if (!this.is_loaded_voice) {
				this.on_finish_load_voice ();
			}
		}
	}
		
	// 音声読み込みの終了チェック
	private bool is_end_load_npc_voice() {
		if (this.list_load_npc_voice_ids != null) {
			foreach (int voice_id in this.list_load_npc_voice_ids) {
				if (false == SingletonMonoBehaviour<SoundManager>.Instance.IsLoadEnd2dVoice (voice_id, voice_id)) {
					return false;
				}
			}
		}

		return true;
	}

	// ロード完了時のコールバック処理.
	// prefabの読み込み終了.
	private void load_async_model_callback(ResourceHolder _load_object, int _kickback_id) {
		// Each failure path passes null onward, so on_finish makes no callback for that NPC.
		if( _load_object == null ) {
			this.on_finish_load_prefab( null );
			return;
		}

		// Prefabを生成.
		GameObject loaded_gameobject = _load_object.GetResource<GameObject>() as GameObject;
		if( null == loaded_gameobject ) {
			this.on_finish_load_prefab( null );
			return;
		}

		// NpcControllerを生成.
		NpcController npc_controller = this.create_npc_contrller(loaded_gameobject);
		if( null == npc_controller ) {
			this.on_finish_load_prefab( null );
			return;
		}
		// 後で開放するためにパーティモデルのプレハブを指定
		npc_controller.SetPrefabResource(_load_object);

		this.on_finish_load_prefab( npc_controller );
	}

	// NpcControllerを生成.
	// @param _loaded_gameobject : ロード済みのあるプレハブ.
	private NpcController create_npc_contrller( GameObject _loaded_prefab ) {

		// プレハブの有効性
		if( null == _loaded_prefab ) {
			return null;
		}

		// インスタンスの生成.
		GameObject game_object = Object.Instantiate( _loaded_prefab ) as GameObject;
		if( null == game_object ) {
			return null;
		}

		// スクリプトを付ける
		NpcController result = game_object.GetComponentWithAdd<NpcController>();
		// If no controller can be attached, the new instance is destroyed immediately.
		if( null == result ) {
			// スクリプトが付けられなかったらゲームオブジェクト破棄.
			Object.DestroyImmediate( game_object );

			return null;
		}

		// 成功.
		return result;
	}

	// 音声読み込みが終了した時の処理
	private void on_finish_load_voice() {
		this.is_loaded_voice = true;

		// 欲しい奴全部揃ったら.
	 	this.on_finish( this.npc_data, this.npc_controller );
	}


	// prefabの読み込みが終了した時の処理.
	private void on_finish_load_prefab( NpcController _npc_controller ) {

		// インスタンスのセット.
		this.npc_controller = _npc_controller;

		// 欲しい奴全部揃ったら.
		this.on_finish( this.npc_data, this.npc_controller );
	}

	// NPCインスタンスの生成が終わったとき.
	private void on_finish(NpcData _npc_data, NpcController _npc_controller) {

		// Example: if the prefab loads first, this returns here. The later on_finish_load_voice
		// call then finishes using the stored controller.
		if( false == this.is_loaded_voice ) {
			return;
		}

		// 怖いので一応
		if( _npc_controller == null ) {
			return;
		}

		// もう呼ばれてたら、もう何も実行しない.
		if( true == this.IsEndCreate ) {
			return ;
		}

		// 音声ロードIDのセット
		_npc_controller.SetNpcVoiceIds (list_load_npc_voice_ids);

		// NpcControllerにデータをセット.
		_npc_controller.SetNpcData (_npc_data);

		// コールバックを呼んで、通知する.
		// NOTE 呼んだ後すぐ終了処理やんない可能性あるから、フラグ建てる
		if (this.create_npc_callback != null) {
			this.create_npc_callback.Invoke (_npc_data.Id, _npc_controller);
		}

		// The flag is set after the callback. NpcManager then removes this creator in its next
		// Update.
		this.IsEndCreate = true;
	}

}// NpcCreatorここまで.
