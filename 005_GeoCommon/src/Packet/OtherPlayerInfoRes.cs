/*
 * Carries another player's profile as a response packet: result, id, name, level, base status and
 * bonus arrays, and equipped arms. A server builds it from an equipment data source, turning each
 * entry into a dictionary under key 6. A receiver rebuilds it from a map, and the dictionary
 * constructor turns those dictionaries into EquipArmsPacket objects in EquipArms. The stat
 * properties pair BaseStatus and BaseBonus entries at the index of each BaseParameterType.
 * SetValue and GetPacket convert between the fields and the byte-keyed map.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [PacketAutoSerialize]
    public class OtherPlayerInfoRes : ResponsePacketBase, IEquipArmsCollectionPacket
    {
        private RequestResult __Result;
        private int __PlayerId;
        private string __Name;
        private int __CurrentLevel;
        private int[] __BaseStatus;
        private int[] __BaseBonus;
        private Dictionary<byte, object>[] __EquipArmsPacket;
        private EquipArmsPacket[] __EquipArms;
        /// <summary>
        /// Zero-length array that the dictionary constructor assigns to EquipArms when no equipment
        /// arrived. Every such instance shares this same array.
        /// </summary>
        public static readonly EquipArmsPacket[] Empty = new EquipArmsPacket[0];

        /// <summary>
        /// Declared out of order, but the values cover 0 to 6. The attributes and SetValue use the
        /// same numbers as literals.
        /// </summary>
        private enum ParameterCode : byte
        {
            CurrentLevel = 3,
            EquipArms = 6,
            BaseBonus = 5,
            Name = 2,
            PlayerId = 1,
            Result = 0,
            BaseStatus = 4
        }

        [PacketParameter(Code = 0, IsOptional = true)]
        public RequestResult Result
        {
            get
            {
                return this.__Result;
            }

            set
            {
                this.__Result = value;
            }
        }

        [PacketParameter(Code = 1, IsOptional = true)]
        public int PlayerId
        {
            get
            {
                return this.__PlayerId;
            }

            set
            {
                this.__PlayerId = value;
            }
        }

        [PacketParameter(Code = 2, IsOptional = true)]
        public string Name
        {
            get
            {
                return this.__Name;
            }

            set
            {
                this.__Name = value;
            }
        }

        [PacketParameter(Code = 3, IsOptional = true)]
        public int CurrentLevel
        {
            get
            {
                return this.__CurrentLevel;
            }

            set
            {
                this.__CurrentLevel = value;
            }
        }

        /// <summary>
        /// Raw stat arrays, hidden from editor completion and read through the Power to Luck
        /// accessors. Both arrays need an entry at every BaseParameterType index that is read.
        /// </summary>
        [PacketParameter(Code = 4, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] BaseStatus
        {
            get
            {
                return this.__BaseStatus;
            }

            set
            {
                this.__BaseStatus = value;
            }
        }

        [PacketParameter(Code = 5, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] BaseBonus
        {
            get
            {
                return this.__BaseBonus;
            }

            set
            {
                this.__BaseBonus = value;
            }
        }

        /// <summary>
        /// Wire form of the equipment. The dictionary constructor converts it into EquipArms and
        /// then clears it.
        /// </summary>
        [PacketParameter(Code = 6, IsOptional = true), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Dictionary<byte, object>[] EquipArmsPacket
        {
            get
            {
                return this.__EquipArmsPacket;
            }
            set
            {
                this.__EquipArmsPacket = value;
            }
        }

        /// <summary>
        /// Typed equipment, set only by the dictionary constructor. Other constructors leave it
        /// null.
        /// </summary>
        public EquipArmsPacket[] EquipArms
        {
            get
            {
                return this.__EquipArms;
            }
            set
            {
                this.__EquipArms = value;
            }
        }

        /// <summary>
        /// Pairs the base and bonus values stored at the byte value of the given type. If that
        /// index is k, the result is BaseStatus[k] and BaseBonus[k]. A null or short array throws.
        /// </summary>
        private IBaseAndBonusValue create_base_parameter_accessor(BaseParameterType _type)
        {
            return new BaseAndBonusValue(this.BaseStatus[((byte)_type)], this.BaseBonus[((byte)_type)]);
        }

        /// <summary>
        /// Each stat property below builds a new BaseAndBonusValue on every read rather than
        /// caching one.
        /// </summary>
        public IBaseAndBonusValue Power
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Power);
            }
        }

        public IBaseAndBonusValue Vitality
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Vitality);
            }
        }

        public IBaseAndBonusValue Intelligence
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Intelligence);
            }
        }

        public IBaseAndBonusValue Mind
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Mind);
            }
        }

        public IBaseAndBonusValue Technique
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Technique);
            }
        }

        public IBaseAndBonusValue Luck
        {
            get
            {
                return create_base_parameter_accessor(BaseParameterType.Luck);
            }
        }

        public override ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.OtherPlayerInfo;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public OtherPlayerInfoRes()
        {
        }

        /// <summary>
        /// Server-side constructor that always reports success and fills the wire form of the
        /// equipment.
        /// </summary>
        public OtherPlayerInfoRes(int _player_id, string _name, int _current_lv, int[] _base_status, int[] _base_bonus, IEquipOtherPlayerInfoData _info_data)
        {
            Result = RequestResult.Success;
            PlayerId = _player_id;
            Name = _name;
            CurrentLevel = _current_lv;
            BaseStatus = _base_status;
            BaseBonus = _base_bonus;

            // Must be indexable by position, with a Count. Each element's packet is converted in
            // order.
            var collection = _info_data.GetEquipData();

            EquipArmsPacket = new Dictionary<byte, object>[collection.Count];

            for (int i = 0; i < collection.Count; i++)
            {
                // Each entry's GetPacket result is itself asked for its dictionary, and that
                // dictionary is what goes under key 6.
                EquipArmsPacket[i] = collection[i].GetPacket().GetPacket();
            }
        }

        /// <summary>
        /// Result-only reply. Name and the arrays stay null, and the stat accessors cannot be used.
        /// </summary>
        public OtherPlayerInfoRes(RequestResult _result)
        {
            Result = _result;
        }

        /// <summary>
        /// Runs after the base constructor, so it sees whatever EquipArmsPacket holds at that
        /// point.
        /// </summary>
        public OtherPlayerInfoRes(Dictionary<byte, object> _parameters): base(_parameters)
        {
            // Defaults to the shared empty array, so EquipArms is never null on this path.
            EquipArms = Empty;


            if (EquipArmsPacket != null)
            {
                EquipArms = new EquipArmsPacket[EquipArmsPacket.Length];

                for (int i = 0; i < EquipArms.Length; i++)
                {
                    EquipArms[i] = new EquipArmsPacket(EquipArmsPacket[i]);
                }

                // Clearing the wire form means a later GetPacket on this instance leaves out key
                // 6.
                EquipArmsPacket = null;
            }
        }

        /// <summary>
        /// Reads only the keys that are present and casts them directly. Keys 1 and 3 must hold
        /// boxed ints, and key 6 must hold a dictionary array. Returns true.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey(0))
            {
                this.Result = (RequestResult) parameters[0];
            }
            if (parameters.ContainsKey(1))
            {
                this.PlayerId = (int) parameters[1];
            }
            if (parameters.ContainsKey(2))
            {
                this.Name = (string) parameters[2];
            }
            if (parameters.ContainsKey(3))
            {
                this.CurrentLevel = (int) parameters[3];
            }
            if (parameters.ContainsKey(4))
            {
                this.BaseStatus = (int[]) parameters[4];
            }
            if (parameters.ContainsKey(5))
            {
                this.BaseBonus = (int[]) parameters[5];
            }
            if (parameters.ContainsKey(6))
            {
                this.EquipArmsPacket = (Dictionary<byte, object>[]) parameters[6];
            }
            return true;
        }

        /// <summary>
        /// Keys 0, 1 and 3 are always written, even when zero. Keys 2, 4, 5 and 6 are written only
        /// when non-null. Equipment goes out in its raw dictionary form, not from EquipArms.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            dictionary[0] = this.Result;
            dictionary[1] = this.PlayerId;
            if (this.Name != null)
            {
                dictionary[2] = this.Name;
            }
            dictionary[3] = this.CurrentLevel;
            if (this.BaseStatus != null)
            {
                dictionary[4] = this.BaseStatus;
            }
            if (this.BaseBonus != null)
            {
                dictionary[5] = this.BaseBonus;
            }
            if (this.EquipArmsPacket != null)
            {
                dictionary[6] = this.EquipArmsPacket;
            }
            return dictionary;
        }
    }
}
