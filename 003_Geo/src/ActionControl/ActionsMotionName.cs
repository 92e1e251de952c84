using UnityEngine;


namespace ActionControl
{
#if false // stands also in ActionControl.cs, where None is an alias of Single; that copy is built
	/// <summary>
	/// 各アクションメソッドの種類
	/// </summary>
	public enum MotionsRelativity
	{
		/// <summary>
		/// 含まず
		/// </summary>
		None,

		/// <summary>
		/// 分割モーション
		/// </summary>
		Separated,
	}
#endif

	
	/// <summary>
	/// 各アクションメソッドが持つモーション名管理オブジェクト
	/// </summary>
	public class ActionsMotionName
	{
		#region METHOD
		// コンストラクタ
		public ActionsMotionName(MotionsRelativity _relativity, string[] _motion_names, int[] _motion_ids)
		{
			Relativity = _relativity;
			// Defensive copies; the constructor throws if either array is null.
			array_motion_names = _motion_names.Clone() as string[];
			array_motion_ids = _motion_ids.Clone() as int[];
		}
	
		/// <summary>
		/// モーション関連を取得
		/// </summary>
		public MotionsRelativity Relativity { get; private set; }

		/// <summary>
		/// 単独なら、1つのモーション名を返却する
		/// </summary>
		/// <returns>The single motion name.</returns>
		public string GetSingleMotionName()
		{
			string motion_name = string.Empty;

			if(Relativity != MotionsRelativity.None)
			{
				return motion_name;
			}

			if(array_motion_names == null)
			{
				return motion_name;
			}

			// Throws on an empty array; a null entry gives an empty string.
			if(array_motion_names[0] != null)
			{
				motion_name = array_motion_names[0];
			}
			
			return motion_name;
		}

		/// <summary>
		/// 単独なら、1つのモーションIDを返却する
		/// エラーなら0
		/// </summary>
		/// <returns>The single motion name.</returns>
		public int GetSingleMotionID()
		{
			int motion_id = 0;

			if(Relativity != MotionsRelativity.None)
			{
				return motion_id;
			}
			
			if(array_motion_ids == null)
			{
				return motion_id;
			}
			
			// 0 stands for error, so a stored 0 ID cannot be told apart from a failure.
			if(array_motion_ids[0] != 0)
			{
				motion_id = array_motion_ids[0];
			}
			
			return motion_id;
		}

		/// <summary>
		/// 分割モーションのIDを取得する
		/// </summary>
		/// <returns>0は異常</returns>
		/// <param name="_part">Part.</param>
		public int GetSeparatedMotionID(SeparatedMotionsPart _part)
		{
			int motion_id = 0;

			if(Relativity != MotionsRelativity.Separated)
			{
				return motion_id;
			}
			
			if(array_motion_ids == null)
			{
				return motion_id;
			}
			
			// int変換して配列番号へ
			int pos = (int)_part - 1;

			if(pos < array_motion_ids.Length)
			{			
				if(array_motion_ids[pos] != 0)
				{
					motion_id = array_motion_ids[pos];
				}
			}
			
			return motion_id;
		}

		/// <summary>
		/// 含んでいるモーション名全部取得
		/// </summary>
		/// <returns>The all motion name.</returns>
		public string[] GetAllMotionNames()
		{
			// Returns a copy so callers cannot change the stored table.
			return array_motion_names.Clone() as string[];
		}

		/// <summary>
		/// 含んでいるモーションID全部取得
		/// </summary>
		/// <returns>The all motion name.</returns>
		public int[] GetAllMotionIDs()
		{
			return array_motion_ids.Clone() as int[];
		}

		#endregion METHOD

		private string[] array_motion_names;
		private int[] array_motion_ids;
	}
}
