using UnityEngine;

/// <summary>
/// リソースのマスターデータ
/// リソースはエンジン側のものを使用するので、マスターデータは仮でクラスのみ作成しておきます
/// </summary>
public class ResourceMasterData
{
	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public ResourceMasterData()
	{
		// Defaults so a new instance never has a null Text.
		this.ID = 0;
		this.Text = string.Empty;
	}

	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; set; }

	/// <summary>
	/// テキスト
	/// </summary>
	public string Text { get; set; }
}
