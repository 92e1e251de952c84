/*
 * Turns a received packet code and its parameter dictionary into a typed packet object.
 * CreateResponse maps a ResponseCode to a response class and CreateEvent maps an EventCode to an
 * event class. Each method hands the same dictionary straight to the chosen constructor, which is
 * where the fields are read. No state is held here, so the two methods are independent and can be
 * called in any order. A code with no matching case yields null, so callers must check the result
 * before using it.
 */
using System.Collections.Generic;

using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Static and field-free, so it keeps no state between calls. Supporting a new packet means
    /// adding a case to the matching switch; until then its code falls through to the null return.
    /// </summary>
    public static class ReceivePacketFactory
    {
        /// <summary>
        /// Each case builds a new object for every call, so two calls with the same code never
        /// return the same instance. The dictionary reference is passed on without being read or
        /// checked here, so a null or incomplete dictionary reaches the constructor unchanged. Each
        /// constructed class must convert to ResponsePacketBase for the return to compile.
        /// </summary>
        public static ResponsePacketBase CreateResponse(ResponseCode _code, Dictionary<byte, object> _parameters)
        {
            // The order of the cases has no effect on the result, because C# rejects duplicate
            // case labels and each code can therefore match only one branch.
            switch (_code)
            {
            case ResponseCode.Admin: 
    				return new AdminRes(_parameters);
            case ResponseCode.ApplyBaseParameter: 
    				return new ApplyBaseParameterRes(_parameters);
            case ResponseCode.ArmsAttributeEnhance: 
    				return new ArmsAttributeEnhanceRes(_parameters);
            case ResponseCode.ArmsCraft: 
    				return new ArmsCraftRes(_parameters);
            case ResponseCode.ArmsDismantle: 
    				return new ArmsDismantleRes(_parameters);
            case ResponseCode.ArmsSkillInstall: 
    				return new ArmsSkillInstallRes(_parameters);
            case ResponseCode.ArmsSkillSelect: 
    				return new ArmsSkillSelectRes(_parameters);
            // This class is named through the AvatarSkillInstall qualifier rather than directly,
            // so it resolves outside the names imported by this file's usings.
            case ResponseCode.AvatarSkillInstall: 
    				return new AvatarSkillInstall.AvatarSkillInstallRes(_parameters);
            case ResponseCode.ApplyStoreProduct: 
    				// This response type is reached through the Billing qualifier, the same way
    				// the AvatarSkillInstall and LeaderSkill cases are.
    				return new Billing.ApplyStoreProductRes(_parameters);
            case ResponseCode.ChatSpeech: 
    				return new ChatSpeechRes(_parameters);
            case ResponseCode.Community: 
    				return new CommunityRes(_parameters);
            case ResponseCode.CreatePlayer: 
    				return new CreatePlayerRes(_parameters);
            case ResponseCode.DeleteOwnPlayer: 
    				return new DeleteOwnPlayerRes(_parameters);
            case ResponseCode.DisposeItem: 
    				return new DisposeItemRes(_parameters);
            case ResponseCode.EquipChange: 
    				return new EquipChangeRes(_parameters);
            case ResponseCode.EquipList: 
    				return new EquipListRes(_parameters);
            case ResponseCode.ExportLog: 
    				return new ExportLogRes(_parameters);
            case ResponseCode.FieldEntrant: //출현
    				return new FieldEntrantRes(_parameters);
            case ResponseCode.FieldExit: 
    				return new FieldExitRes(_parameters);
            case ResponseCode.GatherItem: 
    				return new GatherItemRes(_parameters);
            case ResponseCode.InventoryList: 
    				return new InventoryListRes(_parameters);
            case ResponseCode.LeaderSkill: 
    				// Another qualified name: LeaderSkillRes is reached through LeaderSkill.
    				return new LeaderSkill.LeaderSkillRes(_parameters);
            case ResponseCode.LinkAidBlock: 
    				return new LinkAidBlockRes(_parameters);
            case ResponseCode.LoginBonus: 
    				return new LoginBonusRes(_parameters);
            case ResponseCode.Login: 
    				return new LoginRes(_parameters);
            case ResponseCode.Logout: 
    				return new LogoutRes(_parameters);
            case ResponseCode.LookUp: 
    				return new LookUpRes(_parameters);
            case ResponseCode.Mail: 
    				return new MailRes(_parameters);
            case ResponseCode.MasterServer: 
    				return new MasterServerRes(_parameters);
            case ResponseCode.MissionDispose: 
    				return new MissionDisposeRes(_parameters);
            case ResponseCode.MissionList: 
    				return new MissionListRes( _parameters );
            case ResponseCode.MissionProgress: 
    				return new MissionProgressRes(_parameters);
            case ResponseCode.MissionReceive: 
    				return new MissionReceiveRes( _parameters );
            case ResponseCode.MissionRetire:
                    return new MissionRetireRes(_parameters);
            case ResponseCode.MissionReward: 
    				return new MissionRewardRes( _parameters );
            case ResponseCode.Order: 
    				return new OrderRes(_parameters);
            case ResponseCode.OtherPlayerInfo: 
    				return new OtherPlayerInfoRes(_parameters);
            case ResponseCode.OwnPlayerStatus: 
    				return new OwnPlayerStatusRes(_parameters);
            case ResponseCode.Party: 
    				return new PartyRes(_parameters);
            case ResponseCode.Recovery: 
    				return new RecoveryRes(_parameters);
            case ResponseCode.RetainPlayerAll: 
    				return new RetainPlayerAllRes(_parameters);
            case ResponseCode.RetainPlayer: 
    				return new RetainPlayerRes(_parameters);
            case ResponseCode.TransferStoreItem: 
                    return new TransferStoreItemRes(_parameters);
            case ResponseCode.UseItem: 
    				return new UseItemRes(_parameters);
            case ResponseCode.Xigncode:
                    return new XigncodeRes(_parameters);
            }

            // Reached only when no case matched. For example, an integer cast to ResponseCode that
            // is not listed above, or a listed enum member without a case, returns null instead of
            // throwing.
            return null;
        }

        /// <summary>
        /// Works like CreateResponse but for pushed events, returning an EventPacketBase. Several
        /// enum names differ from their class names, so matching must go by the case. For example,
        /// ChangeAbyssFactor_Anyone builds ChangeAbyssFactorAnyoneEvent, Chat_Reach builds
        /// ChatReachEvent, and UseItem_Anyone builds UseItemAnyoneEvent.
        /// </summary>
        public static EventPacketBase CreateEvent(EventCode _code, Dictionary<byte, object> _parameters)
        {
            switch (_code)
            {
                case EventCode.AOEPop:
                    return new AOEPopEvent(_parameters);
                case EventCode.AOERemove:
                    return new AOERemoveEvent(_parameters);
                case EventCode.ApcPopEvent:
                    return new ApcPopEvent(_parameters);
                case EventCode.AragamiBulletGetEvent:
                    return new AragamiBulletGetEvent(_parameters);
                case EventCode.BuffEvent:
                    return new BuffEvent(_parameters);
                case EventCode.BurstBeginEvent:
                    return new BurstBeginEvent(_parameters);
                case EventCode.ChangeAbyssFactor_Anyone:
                    return new ChangeAbyssFactorAnyoneEvent(_parameters);
                case EventCode.ChangeMoney:
                    return new ChangeMoneyEvent(_parameters);
                case EventCode.ChangeOwnMainParameter:
                    return new ChangeOwnMainParameterEvent(_parameters);
                case EventCode.Damage:
                    return new DamageEvent(_parameters);
                case EventCode.DamageToEnemy:
                    return new DamageToEnemyEvent(_parameters);
                case EventCode.DamageToPlayer:
                    return new DamageToPlayerEvent(_parameters);
                case EventCode.DashStateRequestEvent:
                    return new DashStateRequestEvent(_parameters);
                case EventCode.Dead:
                    return new DeadEvent(_parameters);
                case EventCode.DropList:
                    return new DropListEvent(_parameters);
                case EventCode.EatSuccess:
                    return new EatSuccessEvent(_parameters);
                case EventCode.EnemyPartsBreak:
                    return new EnemyPartsBreakEvent(_parameters);
                case EventCode.FieldEntrantOther: //출현
                    return new FieldEntrantOtherEvent(_parameters);
                case EventCode.GatherPopEvent:
                    return new GatherPopEvent(_parameters);
                case EventCode.GuardSuccess:
                    return new GuardSuccessEvent(_parameters);
                case EventCode.LevelUpAnyone:
                    return new LevelUpAnyoneEvent(_parameters);
                case EventCode.LinkAid:
                    return new LinkAidEvent(_parameters);
                // LinkAidBlock also exists as a ResponseCode, but here it builds
                // LinkAidBlockEvent, a different class from LinkAidBlockRes. The result therefore
                // depends on which factory the caller uses.
                case EventCode.LinkAidBlock:
                    return new LinkAidBlockEvent(_parameters);
                case EventCode.MissionRestTime:
                    return new MissionRestTimeEvent(_parameters);
                case EventCode.MissionResult:
                    return new MissionResultEvent(_parameters);
                case EventCode.MotionEvent:
                    return new MotionEvent(_parameters);
                case EventCode.Move:
                    return new MoveEvent(_parameters);
                case EventCode.News:
                    return new NewsEvent(_parameters);
                case EventCode.OrderProgress:
                    return new OrderProgressEvent(_parameters);
                case EventCode.OrderReceive:
                    return new OrderReceiveEvent(_parameters);
                case EventCode.PartyMemberCondition:
                    return new PartyMemberConditionEvent(_parameters);
                case EventCode.PartyMemberList:
                    return new PartyMemberListEvent(_parameters);
                case EventCode.RecoveryEvent:
                    return new RecoveryEvent(_parameters);
                case EventCode.StealthFieldEvent:
                    return new StealthFieldEvent(_parameters);
                case EventCode.TrapPopEvent:
                    return new TrapPopEvent(_parameters);
                case EventCode.TrapRemoveEvent:
                    return new TrapRemoveEvent(_parameters);
                // The cases from here on are not in alphabetical order like the ones above. This
                // does not change matching, but a new case should be checked against both groups
                // to avoid a duplicate label.
                case EventCode.Chat_Reach:
                    return new ChatReachEvent(_parameters);
                case EventCode.EnemyPop:
                    return new EnemyPopEvent(_parameters);
                case EventCode.EquipChange_Anyone:
                    return new EquipChangeAnyoneEvent(_parameters);
                // FieldExit appears in both enums: this path returns FieldExitEvent, while
                // CreateResponse returns FieldExitRes for the ResponseCode value.
                case EventCode.FieldExit:
                    return new FieldExitEvent(_parameters);
                // The class name has no Event suffix, but it must still convert to EventPacketBase
                // for this return to compile.
                case EventCode.MoveEventCollection:
                    return new MoveEventCollection(_parameters);
                case EventCode.UseItem_Anyone:
                    return new UseItemAnyoneEvent(_parameters);
            }

            // Reached only when no event case matched, so an unlisted EventCode gives null and
            // callers must handle it.
            return null;
        }
    }
}
