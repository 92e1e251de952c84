using UnityEngine;

/***********************************
 * Load開始コールバック関数
 * _bSuccess : 今現在のLoading情報が取得できていたか
 **********************************/
 public delegate void KickLoadLevelASCallback( bool _bSuccess );
