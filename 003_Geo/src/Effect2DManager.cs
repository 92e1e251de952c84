using UnityEngine;

/// <summary>
/// 2Dエフェクトマネージャ.
/// </summary>
public class Effect2DManager : Singleton<Effect2DManager> {

// 変数 //
	/// <summary>コントローラ.</summary>
	private Effect2DController	controller;
	

// 関数 //
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Effect2DManager()
	{
		// コントローラ生成.
		controller	= new Effect2DController();
	}

	/// <summary>
	/// フィールドのエフェクトロード
	/// </summary>
	public void LoadFieldEffects()
	{
		// All calls forward to a single controller, which is created in the constructor and lives
		// as long as this singleton.
		controller.LoadFieldEffects();
	}

	/// <summary>
	/// ロードが全て終了したか
	/// </summary>
	public bool IsEndLoadEffects()
	{
		return controller.IsEndLoadEffects();
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		// This destroys every live 2D effect before the loaded resources are disposed.
		controller.Release();
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <paramref name="_anchor_pos">配置位置.</paramref>
	/// <returns>[0:生成失敗 / それ以外:生成成功]</returns>
	public int Generate( string _effect_id, Vector2 _anchor_pos, Transform _parent, Vector2 _scale )
	{
		// Returns 0 (INVALID_ID) when the parent is null or the instance cannot be created.
		return controller.Generate( _effect_id, _anchor_pos, _parent, _scale );
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <paramref name="_anchor_pos">配置位置.</paramref>
	/// <returns>[0:生成失敗 / それ以外:生成成功]</returns>
	public int Generate( string _effect_id, Vector2 _anchor_pos, Transform _parent )
	{
		// Uses a scale of Vector2.one, so the prefab keeps its own size.
		return controller.Generate( _effect_id, _anchor_pos, _parent, Vector2.one );
	}

	/// <summary>
	/// エフェクト再生.
	/// </summary>
	/// <param name="_id">再生するエフェクトID.</param>
	public void Play( int _id )
	{
		controller.Play( _id );
	}

	/// <summary>
	/// エフェクト停止.
	/// </summary>
	/// <param name="_id">停止するエフェクトID.</param>
	public void Stop( int _id )
	{
		controller.Stop( _id );
	}

	/// <summary>
	/// エフェクト削除.
	/// </summary>
	/// <param name="_id">削除するエフェクトID.</param>
	public void Remove( int _id )
	{
		// An id of 0 or an id that was already removed does nothing.
		controller.Remove( _id );
	}

	/// <summary>
	/// エフェクト削除.
	/// </summary>
	public void RemoveAll()
	{
		controller.RemoveAll();
	}
}
