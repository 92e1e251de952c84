/*
 * Fills one break reward entry: it looks up the item's master data, writes the name (or a NoMaster
 * placeholder with the id) and the count into child texts under the given root, and sets the icon
 * only when master data exists.
 */
using UnityEngine;

public class ResultBreakRewardItem
{
    #region アサインテーブルで取得するオブジェクトのパス
    private const string path_text_name = "NameBase/TextName";
    private const string path_text_num = "NumBase/TextNum";
    private const string path_icon = "Icon";
    #endregion

    private GameObject base_object;

    private ItemIcon item_icon;

    /// <summary>
    /// Hidden so that every instance has a root object.
    /// </summary>
    private ResultBreakRewardItem()
    {
    }

    public ResultBreakRewardItem(GameObject _break_root, ResultParameter.ResultItemData _item)
    {
        base_object = _break_root;
        var item = Singleton<ItemMasterDataManager>.Instance.Find(_item.itemID);
        var itemName = item != null ? TextDataManager.Instance.GetItemNameText(item) : "NoMaster(id:" + _item.itemID + ")";

        get_child_object_with_check(path_text_name).GetComponent<UnityEngine.UI.Text>().text = itemName;
        get_child_object_with_check(path_text_num).GetComponent<UnityEngine.UI.Text>().text = _item.itemNum.ToString();

        // Without master data no icon parameter can be built, so the icon is left unchanged.
        if (item == null)
            return;

        var iconRoot = get_child_object_with_check(path_icon);
        if (iconRoot != null)
        {
            this.item_icon = new ItemIcon(iconRoot);
            var param = ItemIconMasterDataManager.Instance.CreateAndGetItemIconParam(item);
            this.item_icon.SetIcon(param);
        }
    }

    /// <summary>
    /// オブジェクトをパスで取得し、nullの場合は例外をだす
    /// </summary>
    GameObject get_child_object_with_check(string _path)
    {
        var trans = base_object.transform.FindChild(_path);
        return trans.gameObject;
    }
}
