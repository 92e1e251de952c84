/*
 * Inspector-wired holder of existing forge window UI parts, grouped under headers, with each
 * public serialized field pointing at a scene component or object. The material-list root,
 * recycled scroll and scroll bar have the same types that the material list class takes in its
 * constructor. The remaining fields are the accounting, bonus skill, skill detail, dismantle,
 * enhance confirm, message-only and skill install elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

/// <summary>
/// ForgeWindow既存UIマウント用コンテナ
/// </summary>
public class ForgeWindowUIContainer : MonoBehaviour
{
	///
	/// 共通
	/// 

	[SerializeField]
	public AttachDetailArmsStatus							attachArmsStatus;
	[SerializeField]
	public AttachDetailArmsSkill							attachArmsSkill;
	/// 素材一覧
	[Header("素材一覧")]
	[SerializeField]
	public GameObject										rootItemAmount;
	/// <summary>
	/// Its pooled row objects each need a ForgeWindowItemAmountItem component, because the material
	/// list looks them up by object name.
	/// </summary>
	[SerializeField]
	public ItemReuseScroll									scrollItemAmount;
	[SerializeField]
	public ItemReuseScrollBar								scrollBar;

    /// 課金石使う画面
	[Header("課金石使う画面")]
	[SerializeField]
	public ForgeWindowElementAccounting						elementAccounting;
	/// 大成功で獲得した神機特性
	[Header("大成功で獲得した神機特性表示")]
	[SerializeField]
	public ForgeWindowElementBonusArmsSkill					elementBonusArmsSkill;
	// 神機特性詳細
	[Header("神機詳細画面")]
	[SerializeField]
	public ForgeWindowElementDetailArmsSkill				elementDetailArmsSkill;
	/// 分解結果画面アイテム作成用
	[Header("分解結果画面")]
	[SerializeField]
	public ForgeWindowElementDismantle						elementDismantle;
	[SerializeField]
	[Header("属性強化確認画面")]
	public ForgeEnhanceConfirmWindow						enhanceConfirm;
	[Header("メッセージのみ表示する画面")]
	[SerializeField]
	public ForgeElementMessageOnly							messageOnly;
	[SerializeField]
	[Header("神機特性選択結果画面(スキルインストール)")]
	public ForgeElementSkillInstall							skillInstall;

	
}
