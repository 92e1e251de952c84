/*
 * Connects to the master server and pairs each response with the request that caused it by packet
 * id. SendOperation passes a request through MasterOperationWaitResponseCollection, which stamps a
 * new id on it and stores the callback under that id. When a response arrives, OnOperationResponse
 * reads the id and calls the stored callback. The three Send...Operation helpers build a request
 * for one command and wrap the caller's typed Action around the matching field of the response.
 * Connect and disconnect statuses are raised as events, and every other status goes to the base
 * class.
 */
using System;
using System.Diagnostics;
using System.Text;
using Garnorex.Photon.Packet;
using ExitGames.Client.Photon;
using Geo.Common.Packet;

namespace Geo.Client.Comm
{
    /// <summary>
    /// The three IConnectionSetting properties below supply the arguments for Connect; address and
    /// id come from ApplicationSettings.
    /// </summary>
    public class MasterPeerListener : ServerPeerListenerBase, IConnectionSetting
    {
        public delegate void StateChangeHandler(MasterPeerListener _this, StatusCode newStatusCode);

        public event StateChangeHandler OnConnectionEstablished;
        public event StateChangeHandler OnConnectionDisconnect;

        /// <summary>
        /// Both flags return true whatever the connection state.
        /// </summary>
        protected override bool sendPeerEnabled { get { return true; } }
        protected override bool updatePeerEnabled { get { return true; } }

        /// <summary>
        /// One collection per listener holds the id counter and the waiting callbacks, shared by
        /// every SendOperation call and OnOperationResponse.
        /// </summary>
        private MasterOperationWaitResponseCollection waitResponse = new MasterOperationWaitResponseCollection();

        public string ServerAddress { get { return ApplicationSettings.MASTER_SERVER_ADDRESS; } }
        public string ApplicationId { get { return ApplicationSettings.APPLICATION_ID; } }
        /// <summary>
        /// 90000 ms, which is 90 seconds, passed as the timeout argument of the base Connect.
        /// </summary>
        public int DisconnectTimeoutMSec { get { return 90000; } }

        public MasterPeerListener()
        { }

        public bool Connect()
        {
            // Returns the base Connect result directly and records nothing here about the attempt.
            return Connect(this.ServerAddress, this.ApplicationId, this.DisconnectTimeoutMSec);
        }

        /// <summary>
        /// オペレーションリクエストに対してのレスポンス処理をオーバーライド
        /// </summary>
        /// <param name="returnCode"></param>
        /// <param name="packet"></param>
        protected override void OnOperationResponse(short returnCode, PacketBase packet)
        {
            // レスポンスのPacketIdから登録済みのコールバックを呼び出す
            MasterServerRes response = packet as MasterServerRes;
            // The id carried back in the response selects the callback stored when the request was
            // sent.
            short responsePacketId = response.PacketId.Value;
            MasterOperationWaitResponseCollection.ResponseCallback callback;
            // A response whose id has no stored entry is dropped without any call.
            if (!waitResponse.TryGetCallback(responsePacketId, out callback))
            {
                return;
            }
            // The entry is not removed after the call; it is replaced only when the counter wraps
            // round and reuses the same id.
            callback(response);
        }

        /// <summary>
        /// イベントに対しての処理をオーバーライド
        /// </summary>
        /// <param name="packet"></param>
        protected override void OnEvent(PacketBase packet)
        {
            // マスターサーバーはイベント機構はない
            throw new NotSupportedException();
        }

        /// <summary>
        /// 接続結果通知の処理をオーバーライド
        /// </summary>
        /// <param name="statusCode"></param>
        public override void OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode)
        {
            // For the listed statuses only the events are raised and the base handler is not
            // called; only the default case reaches base.OnStatusChanged.
            switch (statusCode)
            {
                case StatusCode.Connect:
                    if (this.OnConnectionEstablished != null)
                    {
                        this.OnConnectionEstablished(this, statusCode);
                    }
                    break;
                // Six statuses count as a disconnect, from a plain disconnect to receive
                // exceptions and server-side drops, and all raise the same event with the status
                // passed through.
                case StatusCode.Disconnect:
                case StatusCode.ExceptionOnReceive:
                case StatusCode.TimeoutDisconnect:
                case StatusCode.DisconnectByServer:
                case StatusCode.DisconnectByServerUserLimit:
                case StatusCode.DisconnectByServerLogic:
                    if (this.OnConnectionDisconnect != null)
                    {
                        this.OnConnectionDisconnect(this, statusCode);
                    }
                    break;
                default:
                    base.OnStatusChanged(statusCode);
                    break;
            }
        }

        /// <summary>
        /// リクエストデータからPacketIdの生成を行い、Dictionaryに登録してからSendOperationを呼ぶ
        /// </summary>
        /// <param name="request">送信するパケット</param>
        /// <param name="responseCallback">レスポンスパケットを受け取ったときの処理</param>
        /// <returns>有効な処理かどうか</returns>
        public bool SendOperation(MasterServerReq request, MasterOperationWaitResponseCollection.ResponseCallback responseCallback = null)
        {
            // With a null callback the request is sent as it is, with no id set and nothing
            // stored.
            MasterServerReq identifiedRequest = waitResponse.CreateIdentifiedPacket(request, responseCallback);
            return base.SendOperation(identifiedRequest);
        }

        /// <summary>
        /// 空きゲームサーバ選択処理
        /// </summary>
        /// <param name="callback">成功時のレスポンス受け取り</param>
        /// <returns>有効な処理かどうか</returns>
        public bool SendSelectFreeServerOperation(Action<SelectFreeGameServerRes> callback)
        {
            // Unlike SendOperation, these helpers require a callback and throw at once without
            // one.
            if (callback == null) { throw new ArgumentNullException(); }

            MasterServerReq request = new MasterServerReq
            {
                 Command = Geo.Common.Packet.MasterServerCommandType.SELECT_FREE_SERVER
            };
            // The lambda picks the SelectFreeGameServerRes field out of the general response
            // before calling the caller's Action.
            return SendOperation(request,
                (Geo.Common.Packet.MasterServerRes res) => { callback(res.SelectFreeGameServerRes); }
            );
        }


        /// <summary>
        /// ゲームサーバ選択処理
        /// </summary>
        /// <param name="serverId">選択したいサーバのid</param>
        /// <returns>有効な処理かどうか</returns>
        public bool SendSelectServerOperation(int serverId, Action<SelectGameServerRes> callback)
        {
            if (callback == null) { throw new ArgumentNullException(); }

            // The server id travels in a nested SelectGameServerReq; the other two helpers send
            // only the command.
            MasterServerReq request = new MasterServerReq
            {
                Command = Geo.Common.Packet.MasterServerCommandType.SELECT_SERVER,
                SelectGameServerReq = new SelectGameServerReq { ServerId = serverId },
            };
            return SendOperation(request,
                (Geo.Common.Packet.MasterServerRes res) => { callback(res.SelectGameServerRes); }
            );
        }

        /// <summary>
        /// サーバリスト取得処理
        /// </summary>
        /// <returns>有効な処理かどうか</returns>
        public bool SendGameServerListOperation(Action<GameServerListRes> callback)
        {
            if (callback == null) { throw new ArgumentNullException(); }

            MasterServerReq request = new MasterServerReq
            {
                Command = Geo.Common.Packet.MasterServerCommandType.GAME_SERVER_LIST
            };
            return SendOperation(request,
                (Geo.Common.Packet.MasterServerRes res) => { callback(res.GameServerListRes); }
            );
        }
    }

    /// <summary>
    /// サーバーからのレスポンス待ちを管理するクラス
    /// </summary>
    public class MasterOperationWaitResponseCollection
    {
        /// <summary>
        /// Receives the whole MasterServerRes; the typed helpers above adapt their Actions to this
        /// shape.
        /// </summary>
        public delegate void ResponseCallback(MasterServerRes response);

        // PacketId採番ルール
        // 1. 1以上16383以下で値は繰り回す
        private const short RollongPacketId = 16383;

        /// <summary>
        /// Starts at 0 so that the first id handed out is 1.
        /// </summary>
        private short packetId = 0;

        private readonly System.Collections.Generic.Dictionary<short, ResponseCallback> waitResponseDictionary
            = new System.Collections.Generic.Dictionary<short, ResponseCallback>();

        public MasterOperationWaitResponseCollection()
        { }

        /// <summary>
        /// 新しいPacketIdを生成する
        /// </summary>
        /// <returns></returns>
        private short CreatePacketId()
        {
            // Ids run 1, 2, up to 16383; once the counter is 16383 it is reset to 0 and this call
            // returns 1 again, so 0 is never issued.
            if (this.packetId >= RollongPacketId)
            {
                this.packetId = 0;
            }
            // Increments the field and returns the new value in one step.
            return this.packetId += 1;
        }

        /// <summary>
        /// 
        /// 引数のコールバックがある場合、引数リクエストパケットに新しいPacketIdを設定して返す。
        /// また引数のコールバックを、そのPacketIdで管理用クラスへ登録する。
        /// 
        /// リクエストパケット情報が、返却先情報として登録される事になるので、
        /// 必ず通信の依頼の直前にこちらのメソッドを呼び出すようにする事。
        /// 
        /// </summary>
        /// <param name="nonIdentifiedPacket">送信するリクエストパケット</param>
        /// <param name="responseCallback">レスポンスを受け取ったときに呼ばれるコールバック</param>
        /// <returns>PacketIdを設定したリクエストパケット</returns>
        public MasterServerReq CreateIdentifiedPacket(MasterServerReq nonIdentifiedPacket, ResponseCallback responseCallback)
        {
            if (responseCallback != null)
            {
                short id = CreatePacketId();
                // The duplicate check only calls the debug hook and does not stop the id from
                // being reused.
                if (waitResponseDictionary.ContainsKey(id))
                {
                    Debug_IdDuplicate(id);
                }

                // The id is written onto the passed request object itself, which is then returned.
                nonIdentifiedPacket.PacketId = id;
                // An id already present, as on the second pass through the id range, has its
                // old callback replaced by this one.
                waitResponseDictionary[id] = responseCallback;
            }
            return nonIdentifiedPacket;
        }

        /// <summary>
        /// レスポンスから送信パケットのidを取り出し、保持しているコールバックを取得
        /// </summary>
        /// <param name="packetId"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public bool TryGetCallback(short packetId, out ResponseCallback callback)
        {
            // The lookup does not remove the entry, so a later response with the same id finds the
            // same callback again.
            return this.waitResponseDictionary.TryGetValue(packetId, out callback);
        }

        /// <summary>
        /// デバッグ用
        /// CreatePacketIdの中でid値が重複しないかを仮チェック。
        /// パケットidのやりくりに不具合が出たら、RollongPacketIdを調整するか
        /// または使っているidのログをここで出す等する。
        /// </summary>
        /// <param name="id"></param>
        [System.Diagnostics.Conditional("DEBUG")]
        private void Debug_IdDuplicate(int id)
        {
            // With Conditional("DEBUG") the compiler drops calls to this method when DEBUG is not
            // defined, so this list is built only in debug builds.
            StringBuilder builder = new StringBuilder();
            // Joins every stored id with a trailing comma, e.g. ids 1, 2 and 3 give "1,2,3,".
            foreach(int idKey in waitResponseDictionary.Keys)
            {
                builder.Append(idKey);
                builder.Append(",");
            }
            // ここにブレイクポイント打ってidの重複チェック！
        }
    }

}
