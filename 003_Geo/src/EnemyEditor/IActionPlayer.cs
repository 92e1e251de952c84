using UnityEngine;

namespace EnemyEditor {
	/// <summary>
	/// 再生インターフェイス
	/// </summary>
	public interface IActionPlayer {
		/// <summary>
		/// エネミーユニットの生成
		/// </summary>
		/// <param name="_root_data">編集ファイルデータ</param>
		void InstantiateUnit( EditDataRoot _root_data );

		/// <summary>
		/// 再生開始
		/// </summary>
		/// <param name="_action_data">アクションデータ</param>
		/// <param name="_play_part">再生パート</param>
		void Play( ExportEditDataAction _action_data, int _play_part );

		/// <summary>
		/// 一時停止（再開可能）
		/// </summary>
		void Pause();
		
		/// <summary>
		/// 早送り／再生
		/// </summary>
		void SwitchPlaySpeed();

		/// <summary>
		/// ボーン検索
		/// </summary>
		/// <param name="_target">目的オブジェクト名</param>
		/// <returns></returns>
		Transform FindBone( string _target );

	}

}
