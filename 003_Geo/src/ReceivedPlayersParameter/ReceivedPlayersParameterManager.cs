/*
 * Keeps data received about players, keyed by player id. DataManager creates a RootDataKeeper the
 * first time either equipment or abyss drive data arrives for an id, and updates that same keeper
 * afterwards. Each keeper holds one equipment keeper and one abyss drive keeper. Getters hand out
 * copies made with MemberwiseClone, so flagging or reading a returned entry does not touch the
 * stored one, and they return null or 0 for unknown ids. Equip-change flags are set per part and
 * cleared for all parts at once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common.GameParameter;
using Geo.Common.Player;

namespace ReceivedPlayersParameter
{
    /// <summary>
    /// シーンをまたいで使用されるユーザーパラメータのマネージャ
    /// </summary>
    public class DataManager
    {
        //----------
        public DataManager()
        {
        }

        //----------
        // インスタンスで保持している全てのデータをクリアする
        public void ClearAlldata()
        {
            // Drops every player's keeper, equipment and abyss drive data alike.
            dictionary_received_player_data.Clear();
        }

        //----------
        /// <summary>
        /// プレイヤーのパラメータを保持済みであるかを調べる
        /// </summary>
        public bool IsExist(int _player_id)
        {
            return is_existing_data(_player_id);
        }

        //----------
        // プレイヤーのパラメータを保持している場合はそれを削除する
        public void RemoveData(int _player_id)
        {
            if( is_existing_data( _player_id ) == false )
            {
                return;
            }

            dictionary_received_player_data.Remove(_player_id);
        }

        //----------
        private bool is_existing_data(int _player_id)
        {
            bool is_exist = dictionary_received_player_data.ContainsKey(_player_id);
            return is_exist;
        }









        //----------
        /// <summary>
        /// 外見用の装備情報
        /// </summary>
        public void AddEquipData(int _player_id, ReadOnlyCollection<IEquipItemSimpleData> _equip_data)
        {
            // For a known player, only the parts listed in the collection change and the abyss
            // drive data stays. An unknown player gets a fresh keeper whose abyss drive data is
            // null until AddEquipedAbyssDriveData runs.
            if( is_existing_data(_player_id) )
            {
                update_existing_equip_data(_player_id, _equip_data);
            }
            else
            {
                create_new_equip_data(_player_id, _equip_data);
            }
        }
        //----------
        private void create_new_equip_data(int _player_id, ReadOnlyCollection<IEquipItemSimpleData> _equip_data)
        {
            RootDataKeeper container = new RootDataKeeper();
            container.SetEquipPartsData(_equip_data);
            dictionary_received_player_data.Add( _player_id, container );
        }
        //----------
        private void update_existing_equip_data(int _player_id, ReadOnlyCollection<IEquipItemSimpleData> _equip_data)
        {
            RootDataKeeper container = dictionary_received_player_data[_player_id];
            container.SetEquipPartsData(_equip_data);
        }
        //----------
        /// <summary>
        /// 外見用の装備情報の参照
        /// </summary>
        public EquipPartsData GetEquipPartsData(int _player_id, EquipPartsType _parts_type)
        {
            if (!is_existing_data(_player_id))
            {
                // Null for an unknown player. For a known player, EquipPartsDataKeeper.GetData can
                // still return terminator data or null for an empty slot.
                return null;
            }

            RootDataKeeper container = dictionary_received_player_data[_player_id];
            return container.GetEquipPartsData(_parts_type);
        }
        //----------
        /// <summary>
        /// 外見用の装備情報の参照
        /// </summary>
        public EquipPartsData[] GetEquipPartsDataArrayed(int _player_id)
        {
            if (!is_existing_data(_player_id))
            {
                return null;
            }

            // The array is indexed by the integer value of EquipPartsType.
            return dictionary_received_player_data[_player_id].GetEquipPartsDataArrayed();
        }
        //----------
        /// <summary>
        /// 装備を外見を変更するような形に変更したことを通知する
        /// </summary>
        public void NotifyPlayerEquipChanged(int _player_id, EquipPartsType _parts_type)
        {
            if (!is_existing_data(_player_id))
            {
                return;
            }

            RootDataKeeper container = dictionary_received_player_data[_player_id];
            // Flags only the stored entry for that part; for an empty slot the call has nothing to
            // flag and does nothing.
            container.NotifyPlayerEquipChanged(_parts_type);
        }
        //----------
        /// <summary>
        /// 装備を変更通知をクリアする
        /// </summary>
        // ※外見部品交換が完了してから実行されたい
        public void ClearPlayerEquipChangedFlags(int _player_id)
        {
            if (!is_existing_data(_player_id))
            {
                return;
            }

            RootDataKeeper container = dictionary_received_player_data[_player_id];
            container.ClearPlayerEquipChangedFlags();
        }
        //----------
        /// <summary>
        /// 残像のグラデーションIDの参照
        /// </summary>
        public int GetTrailGradationID(int _player_id)
        {
            if (!is_existing_data(_player_id))
            {
                // A known player with no weapon ever stored also reads 0, so the two cases look
                // the same to callers.
                return 0;
            }

            RootDataKeeper container = dictionary_received_player_data[_player_id];
            return container.GetTrailGradationID();
        }



        //----------
        /// <summary>
        /// 装備しているアビスドライブ情報の格納
        /// </summary>
        public void AddEquipedAbyssDriveData(int _player_id, EquipedAbyssDriveData _abyss_drive_data)
        {
            if( is_existing_data(_player_id) )
            {
                update_existing_abyss_drive_data(_player_id, _abyss_drive_data);
            }
            else
            {
                // A keeper created here has no equipment stored. Until AddEquipData runs,
                // equipment getters give terminator data or null for it.
                create_new_abyss_drive_data(_player_id, _abyss_drive_data);
            }
        }
        //----------
        private void create_new_abyss_drive_data(int _player_id, EquipedAbyssDriveData _abyss_drive_data)
        {
            RootDataKeeper container = new RootDataKeeper();
            container.SetAbyssDriveData(_abyss_drive_data);
            dictionary_received_player_data.Add( _player_id, container );
        }
        //----------
        private void update_existing_abyss_drive_data(int _player_id, EquipedAbyssDriveData _abyss_drive_data)
        {
            RootDataKeeper container = dictionary_received_player_data[_player_id];
            container.SetAbyssDriveData(_abyss_drive_data);
        }
        //----------
        /// <summary>
        /// 装備しているアビスドライブ情報の参照
        /// </summary>
        public EquipedAbyssDriveData GetAbyssDriveData(int _player_id)
        {
            if( is_existing_data(_player_id) == false )
            {
                return null;
            }

            RootDataKeeper container = dictionary_received_player_data[_player_id];
            // Null when the player exists but only equipment data was added.
            return container.GetAbyssDriveData();
        }




        //==========
        //---------- データ格納に使用している辞書
        // Keyはユーザーのプレイヤーユニットを使用しているプレイヤーのプレイヤーID
        private Dictionary<int, RootDataKeeper> dictionary_received_player_data = new Dictionary<int, RootDataKeeper>();
    }
    //----------
    /// <summary>
    /// ルート情報格納クラス
    /// </summary>
    internal class RootDataKeeper
    {
        //==========
        public RootDataKeeper()
        {
            // Both sub-keepers are created up front, so either kind of data can be added first.
            equip_data = new EquipPartsDataKeeper();
            abyss_drive_data = new EquipedAbyssDriveDataKeeper();
        }

        //----------
        /// <summary>
        /// アバター用の装備情報の格納
        /// </summary>
        public void SetEquipPartsData( ReadOnlyCollection<IEquipItemSimpleData> _equip_data )
        {
            equip_data.SetData(_equip_data);
        }
        //----------
        /// <summary>
        /// アバター用の装備情報の参照
        /// </summary>
        public EquipPartsData GetEquipPartsData(EquipPartsType _parts_type)
        {
            if (equip_data == null)
            {
                return null;
            }

            // The enum value is the slot index. EquipPartsType.Max and any value outside 0 to Max
            // minus one give null.
            int parts_type_index = (int)_parts_type;
            return equip_data.GetData(parts_type_index);
        }
        //----------
        /// <summary>
        /// アバター用の装備情報の参照
        /// </summary>
        public EquipPartsData[] GetEquipPartsDataArrayed()
        {
            if (equip_data == null)
            {
                return null;
            }

            return equip_data.GetDataArrayed();
        }
        //----------
        /// <summary>
        /// 残像のグラデーションIDの参照
        /// </summary>
        public int GetTrailGradationID()
        {
            if (equip_data == null)
            {
                return 0;
            }

            return equip_data.TrailGradationID;
        }
        //----------
        /// <summary>
        /// 装備を外見を変更するような形に変更したことを通知する
        /// </summary>
        public void NotifyPlayerEquipChanged(EquipPartsType _parts_type)
        {
            if (equip_data == null)
            {
                return;
            }

            int parts_type_index = (int)_parts_type;
            equip_data.NotifyEquipChanged(parts_type_index);
        }
        //----------
        /// <summary>
        /// 装備を変更通知をクリアする
        /// </summary>
        // ※外見部品交換が完了してから実行されたい
        public void ClearPlayerEquipChangedFlags()
        {
            if (equip_data == null)
            {
                return;
            }

            equip_data.ClearEquipChangedFlags();
        }




        //----------
        /// <summary>
        /// ユーザーの解放中のアビスドライブ情報の格納
        /// </summary>
        public void SetAbyssDriveData(EquipedAbyssDriveData _abyss_drive_data)
        {
            abyss_drive_data.SetData(_abyss_drive_data);
        }
        //----------
        /// <summary>
        /// ユーザーの解放中のアビスドライブ情報の取得
        /// </summary>
        public EquipedAbyssDriveData GetAbyssDriveData()
        {
            // This keeper ignores the index; 0 is passed only to satisfy the interface.
            return abyss_drive_data.GetData(0);
        }




        //==========
        //---------- 装備パーツ情報の格納クラス
        private EquipPartsDataKeeper equip_data;
        //----------
        // アビスドライブ情報の格納クラス
        private EquipedAbyssDriveDataKeeper abyss_drive_data;
    }
    //----------
    /// <summary>
    /// 装備情報格納クラス
    /// </summary>
    internal class EquipPartsDataKeeper : IDataKeeperElement<EquipPartsData, ReadOnlyCollection<IEquipItemSimpleData>>
    {
        //==========
        public EquipPartsDataKeeper()
        {
        }
        //----------
        /// <summary>
        /// 残像のグラデーションIDの参照
        /// </summary>
        public int TrailGradationID { get; private set; }

        //----------
        public void SetData(ReadOnlyCollection<IEquipItemSimpleData> _equip_data)
        {
            int parts_index = 0;

            // Only the slots named in the collection change; other slots keep their previous data.
            foreach(var it in _equip_data)
            {
                parts_index = (int)it.partsType;

                ItemMasterData model_info = Singleton<ItemMasterDataManager>.Instance.Find(it.itemMasterId);
                // Example: an item id missing from the master data clears its slot to null, after
                // which GetData yields terminator data for a weapon slot and null for other slots.
                // An entry typed Max is skipped.
                if (model_info == null)
                {
                    if (it.partsType != EquipPartsType.Max)
                    {
                        array_data[parts_index] = null;
                        continue;
                    }
                }
                else
                {
                    if(string.IsNullOrEmpty(model_info.ModelID))
                    {
                        // A master entry without a model id leaves the slot as it was.
                        continue;
                    }

                    EquipPartsData old_data = array_data[parts_index];
                    EquipPartsData new_data = new EquipPartsData(it.partsType, model_info);
                    // When the same model is already stored, the old entry is kept, so its
                    // isEquipChanged flag survives the update.
                    if(old_data != null && old_data.modelId == new_data.modelId)
                    {
                        continue;
                    }

                    array_data[parts_index] = new_data;

                    if( model_info.ArmsCategory == ArmsCategory.weapon )
                    {
                        // Only weapon-category items set this value. Clearing a weapon slot leaves
                        // the last value in place.
                        TrailGradationID = model_info.TrailGradationID;
                    }
                }
            }
        }
        //----------
        public EquipPartsData GetData(int _data_index)
        {
            if (check_index_validity(_data_index))
            {
                if(array_data[_data_index] != null)
                {
                    // Returns a copy, so callers can flag or read it without touching the stored
                    // entry.
                    return array_data[_data_index].Clone();
                }
                else
                {
                    //---------- データが無かった場合は、ターミネータデータを返す
                    EquipPartsType parts_type = (EquipPartsType)(byte)_data_index;
                    // An empty weapon slot yields terminator data built for that part; any other
                    // empty slot gets null from GenerateTerminatorData.
                    return EquipPartsData.GenerateTerminatorData(parts_type);
                }
            }

            return null;
        }
        //----------
        private bool check_index_validity(int _index)
        {
            // The valid range is 0 to the array length minus one, which equals EquipPartsType.Max
            // minus one.
            if (_index < 0 || array_data.Length <= _index)
            {
                return false;
            }

            return true;
        }
        //----------
        public EquipPartsData[] GetDataArrayed()
        {
            EquipPartsData[] array_convey = new EquipPartsData[array_data.Length];

            for (int i = 0; i < array_data.Length; ++i)
            {
                // Slots for which GetData gives null stay null in the returned array, at the index
                // of their part type.
                EquipPartsData data = GetData(i);
                if (data == null)
                {
                    continue;
                }

                array_convey[i] = data.Clone();
            }

            return array_convey;
        }
        //----------
        public void NotifyEquipChanged(int _data_index)
        {
            if (check_index_validity(_data_index))
            {
                if (array_data[_data_index] != null)
                {
                    array_data[_data_index].NotifyEquipChanged();
                }
            }
        }
        //----------
        public void ClearEquipChangedFlags()
        {
            // Clears the flag on every stored part; empty slots carry no flag.
            foreach (var it in array_data)
            {
                if (it != null)
                {
                    it.ClearEquipChanged();
                }
            }
        }



        //==========
        //---------- 装備データ格納用配列
        private EquipPartsData[] array_data = new EquipPartsData[(int)EquipPartsType.Max];
    }
    //----------
    /// <summary>
    /// 装備情報格納クラスの格納データ
    /// </summary>
    public class EquipPartsData
    {
        //==========
        public const int InvalidModelID = -1;

        //==========
        private EquipPartsData()
        {
        }
        //----------
        public EquipPartsData
        (
            EquipPartsType  _parts_type ,
            ItemMasterData _item_master
        )
        {
            int model_id = InvalidModelID;
            int.TryParse(_item_master.ModelID, out model_id);

            this.partsType = _parts_type;
            this.masterId = _item_master.ItemMasterID;
            this.modelId = model_id;
            this.itemType = _item_master.ItemType;
            this.avatarType = _item_master.AvatarTypeID;
            this.armsCategory = _item_master.ArmsCategory;
            this.armsFormCategory = _item_master.ArmsFormCategory;
            this.isEquipChanged = false;
        }


        //==========
        public EquipPartsType partsType { get; private set; }
        public int masterId { get; private set; }
        public int modelId { get; private set; }
        public ItemType itemType { get; private set; }
        public AvatarType avatarType { get; private set; }
        public ArmsCategory armsCategory { get; private set; }
        public ArmsFormCategory armsFormCategory { get; private set; }
        /// <summary>
        /// Set by NotifyEquipChanged and cleared by ClearEquipChanged; every new instance starts as
        /// false.
        /// </summary>
        public bool isEquipChanged { get; private set; }


        //==========
        //---------- 複製
        public EquipPartsData Clone()
        {
            // A shallow copy that carries every field across, including isEquipChanged.
            return base.MemberwiseClone() as EquipPartsData;
        }
        //----------
        public void NotifyEquipChanged()
        {
            isEquipChanged = true;
        }
        //----------
        public void ClearEquipChanged()
        {
            isEquipChanged = false;
        }
        //----------
        public static EquipPartsData GenerateTerminatorData(EquipPartsType _parts_type)
        {
            // Only the three weapon parts get terminator data. masterId, avatarType and
            // armsFormCategory keep their default values in it.
            switch (_parts_type)
            {
            case EquipPartsType.EquipWeapon1:
            case EquipPartsType.EquipWeapon2:
            case EquipPartsType.EquipWeapon3:
                {
                    var ret = new EquipPartsData();
                    ret.partsType = _parts_type;
                    ret.modelId = PlayerEquipModelDataManager.GetTerminatorModelId(_parts_type);
                    ret.itemType = ItemType.arms_type;
                    ret.armsCategory = to_arms_category(_parts_type);
                    return ret;
                }
            }
            return null;
        }

        private static ArmsCategory to_arms_category(EquipPartsType _parts_type)
        {
            switch (_parts_type)
            {
            case EquipPartsType.EquipWeapon1:
                return ArmsCategory.weapon;
            case EquipPartsType.EquipWeapon2:
                return ArmsCategory.sub_weapon;
            case EquipPartsType.EquipWeapon3:
                return ArmsCategory.effect;
            default:
                // GenerateTerminatorData only passes weapon parts, so it never reaches this
                // branch.
                return default(ArmsCategory);
            }
        }
    }
    //----------
    /// <summary>
    /// 外見パラメータ格納クラス
    /// </summary>
    internal class LooksDataKeeper : IDataKeeperElement<LooksParameters, LooksParameters>
    {
        public void SetData(LooksParameters _looks_param)
        {
            // Copies the given parameters into a new LooksData, so later reassignments on the
            // caller's object do not reach the stored one.
            looks_data = new LooksData(_looks_param);
        }
        public LooksParameters GetData(int _data_index)
        {
            // The index is ignored. SetData must have run first; otherwise looks_data is null and
            // calling Clone on it throws.
            return looks_data.Clone();
        }
        public LooksParameters[] GetDataArrayed()
        {
            return new LooksParameters[1] { looks_data.Clone() };
        }
        //==========
        private LooksData looks_data;
    }
    //----------
    /// <summary>
    /// キャラクターの外見情報
    /// </summary>
    // ※LooksParameters を継承した private なクラスにしたかったが、ReadOnlyCollection を参照している
    //   クラスで取得した時点で private である LooksData クラスが参照できない。
    //   継承で作るのではなく、データを保持するクラスに変更したのちに、LooksData に private 指定する
    //   ほうが杜撰にならず、作ったクラスが多重継承にならず見通しが良い。
    // NOTE : コードネーム : LPクラス
    internal class LooksData : LooksParameters
    {
        //==========
        public LooksData(LooksParameters _looks_param)
        {
            this.Body = _looks_param.Body;
            this.EyeColor = _looks_param.EyeColor;
            this.EyeType = _looks_param.EyeType;
            this.FaceOutline = _looks_param.FaceOutline;
            this.HairColor = _looks_param.HairColor;
            this.HairMesh = _looks_param.HairMesh;
            this.HairStyle = _looks_param.HairStyle;
            this.Height = _looks_param.Height;
            this.Name = _looks_param.Name;
            this.SexType = _looks_param.SexType;
            this.SkinColor = _looks_param.SkinColor;
            this.VoiceType = _looks_param.VoiceType;
        }

        //==========
        public LooksParameters Clone()
        {
            // MemberwiseClone keeps the runtime type LooksData; the cast only narrows the static
            // type.
            return base.MemberwiseClone() as LooksParameters;
        }
    }
    //----------
    /// <summary>
    /// 装備をしているアビスドライブ情報格納クラス
    /// </summary>
    internal class EquipedAbyssDriveDataKeeper : IDataKeeperElement<EquipedAbyssDriveData, EquipedAbyssDriveData>
    {
        public void SetData(EquipedAbyssDriveData _data)
        {
            // Stores a copy, and needs a non-null argument because Clone is called on it.
            abyss_drive_data = _data.Clone();
        }

        public EquipedAbyssDriveData GetData(int _dummy_index)
        {
            return abyss_drive_data != null? abyss_drive_data.Clone() : null;
        }

        public EquipedAbyssDriveData[] GetDataArrayed()
        {
            // Unlike GetData, this hands out the stored instance itself, and the array holds null
            // before SetData has run.
            return new EquipedAbyssDriveData[1]{ abyss_drive_data };
        }
        
        //==========
        private EquipedAbyssDriveData abyss_drive_data;
    }
    //----------
    /// <summary>
    /// 装備をしているアビスドライブ情報
    /// </summary>
    public class EquipedAbyssDriveData
    {
        //==========
        public EquipedAbyssDriveData(int _factor_id, int _level)
        {
            factorId = _factor_id;
            level = _level;
        }

        //==========
        public int factorId { get; private set; }
        public int level { get; private set; }

        //==========
        public EquipedAbyssDriveData Clone()
        {
            return base.MemberwiseClone() as EquipedAbyssDriveData;
        }
    }
}
