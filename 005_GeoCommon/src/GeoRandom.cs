namespace Geo.Common {
	using System;

	/// <summary>
	/// ユニティ未対応の乱数クラス
	/// </summary>
	public sealed class GeoRandom {
		/// <summary>ランダム</summary>
		private System.Random random;

		/// <summary>インスタンス</summary>
		private static GeoRandom instance = null;
		
		/// <summary>Instanceプロパティ</summary>
		public static GeoRandom Instance {
			get {
				if(instance == null) {
					instance = new GeoRandom();
				}
				return instance;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private GeoRandom() {
			random = new Random();
		}

		/// <summary>
		/// ランダムを取得
		/// </summary>
		public int GetRandom(int _range) {
			// Returns 0 up to _range minus 1; a _range of zero gives 0, and a negative one throws
			// ArgumentOutOfRangeException.
			return random.Next(_range);
		}

		/// <summary>
		/// Double型の乱数を取得
		/// </summary>
		public double GetRandomDouble() {
			// The result is at least 0.0 and always below 1.0.
			return random.NextDouble();
		}
	}
}
