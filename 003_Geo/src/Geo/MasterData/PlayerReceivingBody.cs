/*
 * Holds one row of the player receiving-body table from "PlayerReceivingBody.txt": a damage level
 * id and an input window.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
    [System.Serializable]
    public class PlayerReceivingBody
    {
        public PlayerReceivingBody()
        {
        }
        public static readonly string	MASTER_BASE_NAME			= "PlayerReceivingBody";
        public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
        /// <summary>
        /// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
        /// </summary>
        public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
        public int DamageLevelId { get ; set ; }
        /// <summary>
        /// Start and end are plain floats, and nothing here checks that start comes before end.
        /// </summary>
        public float InputStartTime { get ; set ; }
        public float InputEndTime { get ; set ; }
    }
}
