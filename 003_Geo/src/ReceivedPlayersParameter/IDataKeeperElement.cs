/*
 * Declares a generic holder that takes one source-typed value and returns received-type items by
 * index or as an array.
 */
using UnityEngine;


namespace ReceivedPlayersParameter {
	/// <summary>
	/// データ配列管理インターフェイス
	/// </summary>
	interface IDataKeeperElement<ReceivedDataType, SourceDataType> {
		void SetData( SourceDataType _set_data );
		ReceivedDataType GetData( int _data_index );
		ReceivedDataType[] GetDataArrayed();
	}

}
