using UnityEngine;

/// <summary>
/// エフェクトコントロールパラメータ
/// </summary>
public class EffectParameter
{
	/// <summary>
	/// エフェクトタイプ
	/// </summary>
	public enum EffectType{
		/// <summary>
		/// 通常ID再生
		/// </summary>
		Default = 0,

		/// <summary>
		/// SE再生
		/// </summary>
		SoundEffect = 1,

		/// <summary>
		/// 地面用のSE再生
		/// </summary>
		GroundSoundEffect = 2,

        /// <summary>
        /// 地面用のエフェクト再生
        /// </summary>
        GroundEffect = 3,

        /// <summary>
        /// キー情報記憶ID再生
        /// </summary>
        EffectMemorize = 4,

        /// <summary>
        /// 記憶したエフェクトを消す操作をするコマンド
        /// </summary>
        EffectRemove = 5,

		/// <summary>
		/// 音声再生
		/// </summary>
		Voice = 6,

		/// <summary>
		/// AOE(範囲効果)セット
		/// </summary>
		Aoe = 7,

		/// <summary>
		/// カメラシェイク実行
		/// </summary>
		CameraShake = 8,

		/// <summary>
		/// プレイヤー飛翔体を発射する
		/// </summary>
		PlayerProjectile = 9,

		/// <summary>
		/// 敵飛翔体を発射する
		/// </summary>
		EnemyProjectile = 10,
	}

	// 無効な音声マスタID
	public const int InvalidVoiceMasterID = -1;

	// ID区切り文字
	private readonly char[] SYMBOL_SEPARATOR = new char[]{'_'};


	/// <summary>
	/// 通常コンストラクト
	/// </summary>
	/// <param name="_data"></param>
	public EffectParameter(EnemyEditor.EditDataEffect _data)
	{
		effectID =   _data.EffectID;
		isTrail =    _data.isTrail;
		isScreenEffect = _data.isScreenEffect;
		isAttachToBone = _data.attachToBone;
		boneName = _data.targetBone;
		eventTime = _data.time;
		position = _data.position;
		rotation = Quaternion.Euler(_data.rotation);
		scale = _data.scale;
		seVolume = _data.seVolume;
		voiceMasterId = InvalidVoiceMasterID;


		set_sub_parameter();
	}


	/// <summary>
	/// エディット情報コンストラクト
	/// </summary>
	public EffectParameter(EnemyEditor.ExportEditDataEffect _data)
	{
		var data = new EnemyEditor.EditDataEffect(_data);

		effectID =   data.EffectID;
		isTrail =    data.isTrail;
		isScreenEffect = data.isScreenEffect;
		isAttachToBone = data.attachToBone;
		boneName = data.targetBone;
		eventTime = data.time;
		position = data.position;
		rotation = Quaternion.Euler(data.rotation);
		scale = data.scale;
		seVolume = data.seVolume;
		voiceMasterId = InvalidVoiceMasterID;


		set_sub_parameter();
	}



	/// <summary>
	/// エフェクトID
	/// </summary>
	public string effectID { get; private set; }

	/// <summary>
	/// トレイル指定フラグ
	/// </summary>
	public bool isTrail { get; private set; }

	/// <summary>
	/// スクリーンエフェクト指定
	/// </summary>
	public bool isScreenEffect { get; private set; }

	/// <summary>
	/// ボーンにつける。
	/// </summary>
	public bool isAttachToBone { get; private set; }

	/// <summary>
	/// ボーン名
	/// </summary>
	public string boneName { get; private set; }

	/// <summary>
	/// 再生時刻
	/// </summary>
	public float eventTime { get; private set; }

	/// <summary>
	/// エフェクトの相対位置
	/// </summary>
	public Vector3 position { get; private set; }

	/// <summary>
	/// エフェクトの相対回転角度
	/// </summary>
	public Quaternion rotation { get; private set; }
	
	/// <summary>
	/// エフェクトのスケール
	/// </summary>
	public Vector3 scale { get; private set; }

	/// <summary>
	/// SE音量(SE限定)
	/// </summary>
	public float seVolume { get; private set; }

	/// <summary>
	/// 音声マスタID
	/// </summary>
	public int voiceMasterId { get; private set; }

	/// <summary>
	/// ID再生時の、サブ指定
	/// </summary>
	public int subID { get; private set; }


	/// <summary>
	/// エフェクトタイプ
	/// </summary>
	public EffectType effectType {get;private set;}


	/// <summary>
	/// タイプなどのセッティング
	/// </summary>
	private void set_sub_parameter()
	{
		// 初期化
		effectType = EffectType.Default;

		// Without an id the type stays Default, and subID keeps its initial 0 rather than -1.
		if(string.IsNullOrEmpty(effectID))
		{
			// ID指定無し
			return;
		}

		// A limit of 3 keeps everything after the second separator in one part. For example,
		// "MEMO_4_fx_hit_a" gives "MEMO", "4", "fx_hit_a".
		var ary = effectID.Split(SYMBOL_SEPARATOR, 3);

		// サブIDは "_"で区切り 第一引数がサブは無し
		subID = -1;
		// A single part leaves the type as Default, so a plain effect name is played as it is.
		if(ary.Length < 2)
		{
			return;
		}
		else{
			// 第二引数があれば、それをサブIDにする

			int get_value = -1;
			// A non-numeric second part leaves subID at -1, while the prefix still sets the type.
			if(int.TryParse(ary[1], out get_value)){
				subID = get_value;
			}
		}

		// An unknown prefix keeps Default, so an id like "fx_01" plays as a normal effect named in
		// full.
		switch(ary[0])
		{
		// SE再生
		case "SE":
			effectType = EffectType.SoundEffect;
			break;
        case "GRSE":
            effectType = EffectType.GroundSoundEffect;
            break;
        // 地面用のエフェクト再生
        case "GREF":
            effectType = EffectType.GroundEffect;
            break;
        // 音声再生
        case "VOICE":
			effectType = EffectType.Voice;
			// 音声ID取り出す
			voiceMasterId = subID;
			break;
        // キー情報記憶エフェクト
        case "MEMO":
			effectType = EffectType.EffectMemorize;
			// keyは消す
			if(ary.Length >= 3){
				// Removes the prefix and key so that only the real effect name is played and
				// registered. With only two parts the full "MEMO_n" string stays.
				effectID = ary[2];
			}
			break;
		// 記憶したエフェクトを消去
		case "REMV":
			effectType = EffectType.EffectRemove;
			break;
		// AOE
		case "AOE":
			effectType = EffectType.Aoe;
			break;
		// カメラシェイク
		case "CAMSHAKE":
			effectType = EffectType.CameraShake;
			break;
		// プレイヤー飛翔体_発射
		case "PROJECTILE":
			effectType = EffectType.PlayerProjectile;
			break;
		// 敵飛翔体_発射
		case "SHOT":
			effectType = EffectType.EnemyProjectile;
			break;
		}
	}
}
