/*
 * Holds one mission reward, either an item id or a credit amount, and turns it into display text
 * and an icon parameter. For items, the master data for the icon is looked up once in the
 * constructor, while item_name looks it up again on every read.
 */
using UnityEngine;

public class Reward {
    public enum RewardType {
        Item,
        TaldavexCredit,
    }

    public Reward(RewardType _type, int _value) {
        rewardType = _type;
        reward_value = _value;

        if(RewardType.Item == _type) {
            item_master_data = Singleton<ItemMasterDataManager>.Instance.Find(reward_value);
            if(null == item_master_data) { }
        }
    }

    public string rewardText {
        get {
            switch(rewardType) {
            case RewardType.Item:
                return item_name;

            case RewardType.TaldavexCredit:
                // A credit reward shows the raw amount; for example, 500 gives "500".
                return reward_value.ToString();

            default:
                break;
            }
            return string.Empty;
        }
    }

    public ItemIconParam iconParameter {
        get {
            // Credit rewards, and items whose master data was not found, give
            // ItemIconParam.INVALID_PARAM.
            if((RewardType.Item != rewardType) || (null == item_master_data)) {
                return ItemIconParam.INVALID_PARAM;
            }
            return Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(item_master_data);
        }
    }

    private string item_name {
        get {
            ItemMasterData master_data = Singleton<ItemMasterDataManager>.Instance.Find(reward_value);
            return Singleton<TextDataManager>.Instance.GetItemNameText(master_data);
        }
    }

    public RewardType              rewardType  { get; private set; }   // 報酬タイプ.
    private int                     reward_value;
    private ItemMasterData          item_master_data    = null;
}
