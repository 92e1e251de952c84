/*
 * Singleton that owns every FieldText. Awake builds a "FieldText" canvas under UIManager with one
 * child root per ViewPriority. CreateText builds each label under its priority root and adds it to
 * list_text. The static UpdateFromCamera, called with the player camera, repositions every listed
 * label. RemoveText and FinishDestroy take labels out of the list and destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
/** @file   FieldTextManager.cs
 *  @brief  フィールド上にUIを置く物を管理
 */
/// <summary> FieldText群を管理する物 </summary>
public class FieldTextManager : SingletonDeletableMonoBehaviour<FieldTextManager>
{

	/// 生成中のFieldText群
	private List<FieldText> list_text = new List<FieldText>();
	/// ルート
	private GameObject field_text_root = null;

	/// 表示優先度
	public enum ViewPriority
	{
		GMName = 0,
		Damage,
		FieldName,
		NPCName,
		ObjectName,
		StrangerName,
		PlayerName,
		/// <summary>
		/// Max is the number of priorities and sizes the root array; it has no root of its own.
		/// </summary>
		Max
	}
	/// 表示優先度用 一番親
	private GameObject[] a_priority_root = new GameObject[(int)ViewPriority.Max];

	// 初期化処理
	void Awake()
	{
		/// 一番親の設定
		SetParent("UIManager");

		/// FieldText用の親オブジェクト
		field_text_root = new GameObject();
		field_text_root.name = "FieldText";
		field_text_root.AddComponent<Canvas>();
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(field_text_root.transform);
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.FieldText, field_text_root);
		// Called after registering, so UIManager can reorder its root UI objects with the new
		// canvas included.
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		field_text_root.transform.localPosition = Vector3.zero;

		///	優先度ごとのルートを作成
		for (int i = 0; i < (int)ViewPriority.Max; ++i)
		{
			a_priority_root[i] = new GameObject();
			// Each root is named after its priority, for example "NPCName".
			a_priority_root[i].name = ((ViewPriority)i).ToString();
			a_priority_root[i].transform.SetParent(field_text_root.transform);
			a_priority_root[i].transform.localPosition = Vector3.zero;
		}

		/// 優先度ごとに最初に配置してくる
		for (int i = 0; i < (int)ViewPriority.Max; ++i)
		{
			// Each root is moved to first place in turn, so the final order runs from PlayerName
			// to GMName; later siblings draw on top, so GM names draw over everything else and
			// player names at the back.
			a_priority_root[i].transform.SetAsFirstSibling();
		}

		/// ダメージテキストの生成
		SingletonDeletableMonoBehaviour<DamageTextManager>.CreateInstance();
	}

	/// 初期化
	void Start()
	{
		/// player名を生成
		SingletonMonoBehaviour<GameManager>.Instance.CreateFieldTextPlayerName();
	}

	/// 更新
	public static void UpdateFromCamera(Camera _player_camera)
	{
		// Makes the static call a no-op before the singleton exists.
		if (IsEntityInstance)
		{
			Instance.update_ui_pos(_player_camera);
		}
	}

	/// UIの更新
	private void update_ui_pos(Camera _p_camera)
	{
		for (int i = 0; i < this.list_text.Count; ++i)
		{
			this.list_text[i].UpdatePosition(_p_camera);
		}
	}

	/// 作成
	public FieldText CreateText(ParamFieldText _param, FieldText.TextType _type, ViewPriority _priority)
	{
		/// フォントの用意
		if (!SingletonMonoBehaviour<UIManager>.Instance.fontManager.isReady)
		{
			// While fonts are not loaded, this starts their initialization and returns null; the
			// caller gets no label and must try again later.
			SingletonMonoBehaviour<UIManager>.Instance.fontManager.Init();
			return null;
		}

		GameObject ins = new GameObject();

		FieldText field_text = ins.GetComponentWithAdd<FieldText>();
		field_text.SetFont(SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont(FontManager.FontType.Chiaro));
		// The priority chooses the parent root, and that root sets the label's draw order.
		field_text.SetParameter(a_priority_root[(int)_priority].transform, _param.viewText, _param.activeLength, _param.fontSize, _type);
		field_text.SetAnimationTime(_param.animationTimeIn, _param.animationTimeOut);
		field_text.SetScaleAnimation(_param.animationScaleMin, _param.animationScaleMax);
		field_text.SetColorAnimation(_param.animationColorStart, _param.animationColorGoal);

		// Only listed labels receive UpdatePosition calls.
		this.list_text.Add(field_text);

		return field_text;
	}

	/// アプリケーション終了時
	public void FinishDestroy()
	{
		SingletonDeletableMonoBehaviour<DamageTextManager>.DeleteInstance();
		list_text.Clear();
		// Destroying the root canvas also destroys every label parented under it.
		Destroy(this.field_text_root);
	}

	/// 文字を削除
	public void RemoveText(FieldText _field_text)
	{
		// The game object is destroyed only if the label was in the list, so removing the same
		// label twice does nothing the second time.
		bool isRemove = this.list_text.Remove(_field_text);
		if (isRemove)
		{
			Destroy(_field_text.gameObject);
		}
	}
};
