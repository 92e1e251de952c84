/*
 * Sends forge requests for arms (grade-up, repair, craft, skill select, dismantle, attribute
 * enhance, skill install and skill enchant) to the server and hands each typed response back to
 * the caller. Each public request method stores the caller's callback in the field for its kind,
 * builds a request packet and registers it with ReqResTimeoutTask together with the expected
 * response code and a private handler. That handler casts the incoming packet to the matching
 * response type, calls the stored callback with the task result and the cast response, then clears
 * the field. Request kinds share no state, so requests of different kinds may be pending at the
 * same time.
 */
using System.Collections.Generic;

using Garnorex.Network;
using Garnorex.Photon;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.Packet.AvatarSkillInstall;

public class ForgeCommManager : SingletonMonoBehaviour<ForgeCommManager> 
{
	#region Callback
	/// <summary>
	/// Every callback gets the task result and the typed response; the skill-enchant callback is
	/// typed with the avatar skill-install response rather than an arms one.
	/// </summary>
	public delegate void CallbackForgeRes( ReqResTimeoutResult _result, ArmsGradeUpRes _grade_up_res );//!< 武具強化要求のコールバック
	public delegate void CallbackArmsRepairRes( ReqResTimeoutResult _result, ArmsRepairRes _repair_res );//!< 武具修理要求のコールバック
	public delegate void CallbackArmsCraftRes( ReqResTimeoutResult _result, ArmsCraftRes _craft_res );//!< 武具作成要求のコールバック
	public delegate void CallbackArmsSkillSelect( ReqResTimeoutResult _result, ArmsSkillSelectRes _skill_select_res );//!< 武具スキル選択のコールバック
	public delegate void CallbackArmsDismantle( ReqResTimeoutResult _result, ArmsDismantleRes _dismantle_res );//!< 武具分解要求のコールバック
	public delegate void CallbackArmsAttributeEnhance( ReqResTimeoutResult _result, ArmsAttributeEnhanceRes _enhance_res );//!< 武具属性強化要求のコールバック
	public delegate void CallbackArmsSkillInstall( ReqResTimeoutResult _result, ArmsSkillInstallRes _skill_install_res );//!< 武具にスキル装備のコールバック
	public delegate void CallbackArmsSkillEnchant( ReqResTimeoutResult _result, AvatarSkillInstallRes _skill_install_res );//!< 種結晶にスキル装備のコールバック
	#endregion
	
	#region Member Variable
	/// <summary>武具強化要求コールバック関数</summary>
	private CallbackForgeRes callback_arms_grade_up_recv;
	/// <summary>
	/// Each request kind keeps a single pending callback. If a second request of the same kind is
	/// sent before the first is answered and both replies reach their handler, the first reply
	/// calls the newer callback and clears it, and the second reply then finds null and calls
	/// nothing.
	/// </summary>
	private CallbackArmsRepairRes callback_arms_repair_res;
	private CallbackArmsCraftRes callback_craft_res;
	private CallbackArmsSkillSelect callback_arms_skill_select;
	private CallbackArmsDismantle callback_dismantle;
	private CallbackArmsAttributeEnhance callback_enhance;
	private CallbackArmsSkillInstall callback_skill_install;
	private CallbackArmsSkillEnchant callback_skill_enchant;
	#endregion
	
	#region UnityMethod
	private void Awake()
	{
		SetParent("ForgeManager");
	}
	
	private void Start()
	{}
	#endregion
	
	#region ManagerMethod
	/// <summary>武具強化要求</summary>
	/// <param name="_array_add_base_skill_slot_index">基本スキル選択スロットのインデックス列</param>
	/// <param name="_array_add_new_skill_slot_index">進化スキル選択スロット</param>
	public void ArmsGradeUpReq( long _base_unique_id, byte _recipe_id, byte[] _array_add_base_skill_slot_index, byte[] _array_add_new_skill_slot_index, CallbackForgeRes _callback )
	{
		ArmsGradeUpRequestHelper helper = new ArmsGradeUpRequestHelper( _base_unique_id, _recipe_id );
		// Either slot-index array may be null; a null array is skipped, so the request carries
		// only the base item and recipe plus whichever slot list was given.
		if( _array_add_base_skill_slot_index != null ) helper.AddBaseSkillRange( _array_add_base_skill_slot_index );
		if( _array_add_new_skill_slot_index != null ) helper.AddBonusSkillRange( _array_add_new_skill_slot_index );
		callback_arms_grade_up_recv = _callback;
		// The packet is taken from the helper only after both optional slot lists are added; the
		// response code ties the reply to arms_grade_up_res.
		ReqResTimeoutTask.Create( helper.GetPacket(), (int)PacketCode.ResponseCode.ArmsGradeUp, arms_grade_up_res );
	}
	private void arms_grade_up_res( ReqResTimeoutResult _result, PacketBase _packet )
	{
		// The cast result goes to the callback unchanged, so callers of every request here must
		// handle a null response alongside the ReqResTimeoutResult.
		ArmsGradeUpRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsGradeUpRes>(_packet);
		if( res != null && res.Result != ArmsGradeUpRes.ResultCode.UNKNOWN )
		{
		}
		if( null != callback_arms_grade_up_recv)
		{
			// The callback runs before the field is cleared, so a grade-up request issued from
			// inside this callback stores its callback only to have it cleared right after; the
			// same order holds in every handler below.
			callback_arms_grade_up_recv( _result, res );
			callback_arms_grade_up_recv = null;
		}
	}
	
	public void ArmsRepairReq( List<long> _array_target_unique_id, CallbackArmsRepairRes _callback )
	{
		// A null target list returns at once: no packet is sent, the callback is neither stored
		// nor ever called, and any repair callback still pending stays in place.
		if( _array_target_unique_id == null ) return;
		callback_arms_repair_res = _callback;
		// The list of unique IDs goes into the packet as given; an empty list is not filtered out
		// here.
		ArmsRepairReq req = new ArmsRepairReq( _array_target_unique_id );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsRepair, arms_repair_res );
	}
	private void arms_repair_res( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsRepairRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsRepairRes>(_packet);
		if( res != null && res.Result != ArmsRepairRes.ResultCode.WAIT_RESPONSE )
		{
		}
		if( null != callback_arms_repair_res )
		{
			callback_arms_repair_res( _result, res );
			callback_arms_repair_res = null;
		}
	}
	
	/// <summary>武具作成要求</summary>
	/// <param name="_recipe_id">作成に使用するレシピID</param>
	/// <param name="_response_callback">作成結果が返ってきた時のコールバック</param>
	public void RequestArmsCraftStart( int _recipe_id, bool _is_use_virtual_money, CallbackArmsCraftRes _response_callback )
	{
		callback_craft_res = _response_callback;
		// Whether the craft uses virtual money is decided by the caller and only forwarded in the
		// packet.
		ArmsCraftReq req = new ArmsCraftReq( _recipe_id, _is_use_virtual_money );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsCraft, response_arms_craft );
	}
	private void response_arms_craft( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsCraftRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsCraftRes>(_packet);
		if( res != null && res.Result != ArmsCraftRes.ResultCode.WAIT_RESPONSE )
		{
		}
		
		if( null != callback_craft_res )
		{
			callback_craft_res( _result, res );
			callback_craft_res = null;
		}
	}
	
	/// <summary>選択が終了時にマスターサーバーに送信</summary>
	/// <param name="_selected_arms_skill">選択したスキルの種類</param>
	public void RequestArmsSkillSelect( long _item_unique_id, int[] _selected_arms_skill, CallbackArmsSkillSelect _callback_response )
	{
		callback_arms_skill_select = _callback_response;
		// The selected skill array is forwarded as is, null or empty included, with no count check
		// in this class.
		ArmsSkillSelectReq req = new ArmsSkillSelectReq( _item_unique_id, _selected_arms_skill );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsSkillSelect, response_arms_skill_select );
	}
	private void response_arms_skill_select( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsSkillSelectRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsSkillSelectRes>(_packet);
		if( res != null && res.Result != ArmsSkillSelectRes.ResultCode.WAIT_RESPONSE )
		{
		}
		
		if( null != callback_arms_skill_select )
		{
			callback_arms_skill_select( _result, res );
			callback_arms_skill_select = null;
		}
	}
	
	/// <summary>
	/// 武器分解実行リクエスト
	/// </summary>
	public void RequestArmsDismantle( long _item_unique_id, CallbackArmsDismantle _callback )
	{
		callback_dismantle = _callback;
		ArmsDismantleReq req = new ArmsDismantleReq( _item_unique_id );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsDismantle, response_arms_dismantle );
	}
	private void response_arms_dismantle( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsDismantleRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsDismantleRes>(_packet);
		if( res != null && res.Result != ArmsDismantleRes.ResultCode.WAIT_RESPONSE )
		{
		}
		
		if( null != callback_dismantle )
		{
			callback_dismantle( _result, res );
			callback_dismantle = null;
		}
	}
	
	/// <summary>
	/// 武具の強化(武具_属性値上昇Req)
	/// </summary>
	public void RequestArmsAttributeEnhance( long _unique_id, ArmsAttributeEnhanceType _type, short _target_enhance_value, CallbackArmsAttributeEnhance _callback )
	{
		callback_enhance = _callback;
		// The target value is forwarded without clamping, so it must already fit the short the
		// caller passes.
		ArmsAttributeEnhanceReq req = new ArmsAttributeEnhanceReq( _unique_id, _type, _target_enhance_value );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsAttributeEnhance, response_arms_attribute_enhance );
	}
	private void response_arms_attribute_enhance( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsAttributeEnhanceRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsAttributeEnhanceRes>(_packet);
		if( res != null && res.Result != ArmsAttributeEnhanceRes.ResultCode.WAIT_RESPONSE )
		{
		}
		
		if( null != callback_enhance )
		{
			callback_enhance( _result, res );
			callback_enhance = null;
		}
	}
	
	public void RequestArmsSkillInstall( long _target_unique_id, long _material_unique_id, int[] _a_install_skil, CallbackArmsSkillInstall _callback )
	{
		callback_skill_install = _callback;
		// Target and material IDs and the skill list are forwarded unchecked; the reply is matched
		// by the ArmsSkillInstall response code.
		ArmsSkillInstallReq req = new ArmsSkillInstallReq( _target_unique_id,  _material_unique_id, _a_install_skil );
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.ArmsSkillInstall, response_arms_skill_install );
	}
	private void response_arms_skill_install( ReqResTimeoutResult _result, PacketBase _packet )
	{
		ArmsSkillInstallRes res = ReqResTimeoutTask.ResponsePacketCast<ArmsSkillInstallRes>(_packet);
		if( res != null && res.Result != ArmsSkillInstallRes.ResultCode.WAIT_RESPONSE )
		{
			
		}
		
		if( null != callback_skill_install )
		{
			callback_skill_install( _result, res );
			callback_skill_install = null;
		}
	}
	
	public void RequestArmsSkillEnchant( long _src_item_unique_id, long _target_item_unique_id, CallbackArmsSkillEnchant _callback )
	{
		callback_skill_enchant = _callback;
		// Skill enchant sends the avatar skill-install request built from source and target item
		// IDs, and its reply is read as AvatarSkillInstallRes rather than an arms response type.
		AvatarSkillInstallReq req = new AvatarSkillInstallReq( _src_item_unique_id, _target_item_unique_id );
		// 34:スキル装備要求
		ReqResTimeoutTask.Create( req, (int)PacketCode.ResponseCode.AvaterSkillInstall, response_arms_skill_enchant );
	}
	private void response_arms_skill_enchant( ReqResTimeoutResult _result, PacketBase _packet )
	{
		AvatarSkillInstallRes res = ReqResTimeoutTask.ResponsePacketCast<AvatarSkillInstallRes>(_packet);
		if( res != null && res.Result != AvatarSkillInstallRes.ResultCode.WAIT_RESPONSE )
		{
			
		}
		
		if( null != callback_skill_enchant )
		{
			callback_skill_enchant( _result, res );
			callback_skill_enchant = null;
		}
	}
	#endregion
	
}
