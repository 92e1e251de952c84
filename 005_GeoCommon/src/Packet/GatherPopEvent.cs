/*
 * Sends a set of gather points, each made of a position and an id, as an array of small
 * dictionaries under key 0. A sender creates the event with the parameterless constructor and
 * calls AddGatherPoint for each point, which appends its dictionary to a private list. GetPacket
 * then copies that list into the gather_points array before writing it. A receiver fills
 * gather_points through SetValue and reads entries back with GetGatherPoint, which rebuilds a
 * GatherPoint from each dictionary.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.PacketCode;
using System.ComponentModel;

namespace Geo.Common.Packet
{
    /// <summary>開始通知【採掘開始通知】</summary>
    [PacketAutoSerialize]
    public class GatherPopEvent : EventPacketBase
    {
        /// <summary>処理区分別イベントコード</summary>
        public override EventCode PacketCode { get { return EventCode.GatherPop; } }

        /// <summary>
        /// Working list that AddGatherPoint appends to; it is created by the parameterless
        /// constructor and copied into gather_points by OnBeginGetPacket.
        /// </summary>
        private List<Dictionary<byte,object>> gather_points_list;

        /// <summary>
        /// Holds one point; its GetPacket puts the position under key 0 and the id under key 1, the
        /// same layout create_gather_point reads.
        /// </summary>
        public class GatherPoint
        {
            private float[] _position;
            private int _gatherPointId;
            public float[] Position { get {return _position;} set {_position = value;} }
            public int gatherPointId{ get { return _gatherPointId; } set { _gatherPointId = value; } }
            /// <summary>無効値</summary>
            private float invalid_pos_value { get { return float.MinValue; } }
            /// <summary>初期化</summary>
            public GatherPoint() { initalize(); }

            private void initalize()
            {
                gatherPointId = 0;
                // A fresh point starts with id 0 and three float.MinValue coordinates, and these
                // are the values GetGatherPoint hands back for a bad index or a malformed entry.
                Position  = new float[3]{
                    invalid_pos_value,
                    invalid_pos_value,
                    invalid_pos_value
                };
            }
            /// <summary>パケットデータを取得する</summary>
            public Dictionary<byte, object> GetPacket()
            {
                Dictionary<byte, object> packet = new Dictionary<byte,object>();
                packet[(byte)0] = Position;
                packet[(byte)1] = gatherPointId;
                return packet;
            }
        }

        #region PacketParmeters
        /// <summary>採掘ギミックIDの一覧【"GatherPop"】</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public Dictionary<byte,object>[] gather_points { get; set; }
        #endregion

        #region local method & properties
        /// <summary>
        /// Counts the entries in gather_points and gives 0 while it is null; points added since the
        /// last GetPacket are not counted, because they sit only in the list.
        /// </summary>
        public int MAX_GATHER_POINT {
            get{
                if(null == gather_points){return 0;}
                return gather_points.Length;
            }
        }
        /// <summary>
        /// The out point is assigned before any check, so callers get a default even on failure;
        /// with key 0 present and key 1 missing, the position is filled in but the id stays 0 and
        /// the result is false.
        /// </summary>
        private bool create_gather_point(Dictionary<byte,object> _pak, out GatherPoint _gather_point)
        {
            _gather_point = new GatherPoint();
            if(null == _pak)                {return false;}
            if(_pak.ContainsKey(0) == false){return false;}
            _gather_point.Position = (float[])_pak[0];
            //---------------
            if(_pak.ContainsKey(1) == false){return false;}
            _gather_point.gatherPointId    = (int)_pak[1];
            //---------------
            return true;
        }
        /// <summary>
        /// The do/while(false) works as a breakable block, so both failure paths fall through to
        /// one shared assignment of the out values; with two entries, index 2 fails the range check
        /// and returns false with id 0 and sentinel coordinates.
        /// </summary>
        public bool GetGatherPoint( int _index, out int _gather_point_id, out float[] _position)
        {
            bool result = true;
            GatherPoint gp;
            do{
                //----------
                //範囲チェック
                if(_index < 0 || MAX_GATHER_POINT <= _index){
                    gp = new GatherPoint();
                    result = false;
                    break;
                }
                //----------
                //取得エラー
                if(create_gather_point(gather_points[_index], out gp) == false){
                    result = false;
                    break;
                }
            }while(false);
            //----------
            _gather_point_id = gp.gatherPointId;
            _position     = gp.Position;
            return result;
        }

        public void AddGatherPoint( int _gather_point_id, float[] _position)
        {
            // A null position, or one with fewer than three elements, is dropped without adding
            // anything.
            if(null == _position){return;}//ERROR
            if(_position.Length < 3){return;}//Error
            GatherPoint gp = new GatherPoint();
            gp.gatherPointId = _gather_point_id;
            // The caller's array is stored by reference and not copied.
            gp.Position  = _position;
            gather_points_list.Add(gp.GetPacket());
        }
        #endregion

        /// <summary>コンストラクタ</summary>
        public GatherPopEvent()
        {
            gather_points_list = new List<Dictionary<byte, object>>();
        }

        /// <summary>コンストラクタ</summary>
        public GatherPopEvent( Dictionary< byte, object > _parameters )
            : base( _parameters )
        {
        }

        private void OnBeginGetPacket()
        {
            // Takes a snapshot of the list into the array parameter; it has to run before the
            // dictionary is built so that points added through AddGatherPoint are included.
            gather_points = gather_points_list.ToArray();
        }

        public override string ToString()
        {
            string text    = "";
            // The result of create_gather_point is not checked, so a malformed entry prints with
            // its default id and sentinel coordinates.
            foreach(var gp in gather_points){
                GatherPoint buf;
                create_gather_point(gp, out buf);
                text += string.Format(
                    "GatherPointId{0} : Pos[{1},{2},{3}]\n",
                    buf.gatherPointId,
                    buf.Position[0], buf.Position[1], buf.Position[2]);
            }
            return text;
        }

        /// <summary>値をコピーする</summary>
        public override bool SetValue( Dictionary< byte, object > parameters )
        {
            //------------------
            this.gather_points = (Dictionary<byte, object>[])parameters[(byte)0];
            //------------------
            return true;
        }

       /// <summary>パケットデータを取得する</summary>
        public override Dictionary< byte, object > GetPacket()
        {
            OnBeginGetPacket();

            Dictionary< byte, object > packet = new Dictionary< byte, object >();

            // Key 0 matches the key SetValue reads, and it expects a Dictionary<byte,object>[]
            // there.
            packet[ (byte)0 ] = this.gather_points;

            return packet;
        }

    }
}
