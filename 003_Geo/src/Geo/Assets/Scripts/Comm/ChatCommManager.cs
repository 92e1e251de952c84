/*
 * Queues incoming chat messages and sends the player's own chat. The constructor subscribes
 * OnChatReachEvent to chat-reach events in the world-entered state. Each event becomes a
 * ChatContent in a first-in, first-out queue that callers drain with PopChat, using RecieveCount
 * to see how many are waiting. Outgoing text is sent as a speech request typed by the
 * ChatTypeSwitcher. The UI cycles its current type with FlipSpeechChatType or picks one with
 * SelectSpeechChatType, and ActivateChat and DeactivateChat change which types can be chosen.
 */
using System.Collections.Generic;
using System.Linq;

using Garnorex.Photon.Packet;

using Geo.Client;
using Geo.Client.App;
using Geo.Client.Comm;

using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.PacketCode;

using Geo.Common.GameParameter;

namespace Geo.Assets.Scripts.Comm
{
    internal class ChatCommManager : Singleton<ChatCommManager>
    {
        public const int INVALID_PLAYER_ID = 0;

        /// <summary>
        /// Maps the chat type of an incoming message to the filter it is shown under. An incoming
        /// type that is not in this table makes the lookup in OnChatReachEvent throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ChatType, FilterMenuManager.FILTER> chatTypeToFilter;

        private readonly Queue<ChatContent> chatContents = new Queue<ChatContent>();

        private readonly ChatTypeSwitcher speechChatType = new ChatTypeSwitcher();

        internal ChatType SpeechChatType
        {
            get { return speechChatType.ChatType; }
        }

        static ChatCommManager()
        {
            chatTypeToFilter = new Dictionary<ChatType, FilterMenuManager.FILTER>
            {
                { ChatType.Say, FilterMenuManager.FILTER.Say },
                { ChatType.Shout, FilterMenuManager.FILTER.Shout },
                { ChatType.Tell, FilterMenuManager.FILTER.Tell },
                { ChatType.Party, FilterMenuManager.FILTER.Party },
                { ChatType.Guild, FilterMenuManager.FILTER.Guild },
                { ChatType.System, FilterMenuManager.FILTER.System },
                { ChatType.ServerWarning, FilterMenuManager.FILTER.Warning },
            };
        }

        public ChatCommManager()
        {
            //チャットを受け取る
            Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate<ChatReachEvent>(ConnectionState.WorldEntered, EventCode.ChatReach, OnChatReachEvent);
        }

        internal ChatContent PopChat()
        {
            // Returns null instead of throwing when nothing is queued.
            return chatContents.Count > 0 ? chatContents.Dequeue() : null;
        }

        internal int RecieveCount { get { return chatContents.Count; } }


        internal void SendChat(string _text, int _to_player_id = INVALID_PLAYER_ID)
        {
            var request = new ChatSpeechReq
                {
                    ChatType = SpeechChatType,
                    ToPlayerId = _to_player_id,
                    Text = _text,
                };

            // ChatResult is passed as the completion callback. The speech type is read when the
            // request is built, so flipping afterwards does not change a request already sent.
            ReqResTimeoutTask.Create(request, RequestCode.ChatSpeech, ChatResult);
        }

        internal void FlipSpeechChatType()
        {
            speechChatType.Flip();
        }
        internal void SelectSpeechChatType(ChatType _chat_type)
        {
            speechChatType.Select(_chat_type);
        }

        private void OnChatReachEvent(PacketBase _packet)
        {
            var reach_event = _packet as ChatReachEvent;

            var filter = FilterMenuManager.FILTER.Say;
            filter = chatTypeToFilter[reach_event.ChatType];

            // Messages from an administrator are shown under the GM filter, whatever their chat
            // type.
            if (reach_event.IsAdmin)
            {
                filter = FilterMenuManager.FILTER.GM;
            }

            chatContents.Enqueue(new ChatContent(filter, reach_event.PlayerId, reach_event.Name, reach_event.Text));

            //クライアントチャットにプレイヤがいればマネージャに追加。
            if (filter == FilterMenuManager.FILTER.Tell
                && reach_event.PlayerId != SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId
                && reach_event.PlayerId > INVALID_PLAYER_ID)
            {
                // Tells whose sender is the controlled player, or whose id is zero or negative,
                // are kept out of the history.
                SingletonMonoBehaviour<UICommonChatWindow>.Instance.AddTellHistory(reach_event.PlayerId, reach_event.Name, false);
            }
        }

        private void ChatResult(ReqResTimeoutResult _result, PacketBase _packet)
        {
            if (_packet != null)
            {
                var response = _packet as ChatSpeechRes;

                ChatSpeechRes.ResultCodeType result = response.ResultCode;
            }
        }



        /// <summary>
        /// 発言モードを起動可能リストに入れる。
        /// </summary>
        /// <param name="_type"></param>
        internal void ActivateChat(ChatType _type)
        {
            speechChatType.Activate(_type);
        }

        /// <summary>
        /// 発言モードを起動可能リストからけす。
        /// </summary>
        /// <param name="_type"></param>
        internal void DeactivateChat(ChatType _type)
        {
            speechChatType.Deactivate(_type);
        }
        
        /// <summary>
        /// Keeps the set of chat types the player may speak in, sorted into a fixed display order,
        /// plus an index into that sorted array that names the current type. Say is in the set from
        /// the start and can never be removed, so the array is never empty and Say is always a
        /// valid fallback.
        /// </summary>
        private class ChatTypeSwitcher
        {
            static readonly Dictionary<ChatType, int>   ChatTypeOrder; //起動可能リスト内のオーダー
            static readonly ChatType[]                  DefaultSpeechableChatType = 
            {
                ChatType.Say,
                ChatType.Shout,
                ChatType.Tell, 
            };
            private readonly HashSet<ChatType> activeChatTypeCollection; //起動可能リスト

            private       ChatType[] ActiveChatTypeOrder;
            private       int        speechChatTypeIndex; //チャットタイププルダウンで使用中のインデックス。起動可能リスト内のインデックスを使用する。

            static ChatTypeSwitcher()
            {
                // Ranks used to sort the active types. Only types listed here may be activated,
                // because the sort comparer looks up both operands.
                ChatTypeOrder = new Dictionary<ChatType, int>
                    {
                        { ChatType.Say, 0 },
                        { ChatType.Shout, 1 },
                        { ChatType.Tell, 2 },
                        { ChatType.Party, 3 },
                    };
            }

            public ChatTypeSwitcher()
            {
                activeChatTypeCollection = new HashSet<ChatType>(DefaultSpeechableChatType);
                speechChatTypeIndex = 0;

                RefreshOrder();
            }

            private void RefreshOrder()
            {
                ActiveChatTypeOrder = activeChatTypeCollection.ToArray();
                // Sorting keeps the index order stable however the HashSet enumerates; for
                // example, active {Tell, Say, Party} becomes [Say, Tell, Party].
                System.Array.Sort(ActiveChatTypeOrder, (r, l) => ChatTypeOrder[r] - ChatTypeOrder[l]);
            }
            internal void Flip()
            {
                // Wraps to the first entry after the last: with three active types, index 2 flips
                // to 0.
                speechChatTypeIndex = (speechChatTypeIndex + 1) % ActiveChatTypeOrder.Length;
            }
            internal void Select(ChatType _chat_type)
            {
                // A type that is not in the active array leaves the current index unchanged.
                for (int i = 0; i < ActiveChatTypeOrder.Length; i++)
                {
                    if (_chat_type == this.ActiveChatTypeOrder[i])
                    {
                        speechChatTypeIndex = i;
                        break;
                    }
                }
            }

            public ChatType ChatType { get { return ActiveChatTypeOrder[speechChatTypeIndex]; } }

            internal void Activate(ChatType _type)
            {
                // The current type is captured before re-sorting because an insertion can shift
                // indices. For example, with [Say, Tell] and Tell at index 1, adding Shout gives
                // [Say, Shout, Tell] and Tell is reselected at index 2; the old index 1 would now
                // name Shout.
                var chat_type = ChatType;
                
                activeChatTypeCollection.Add(_type);
                RefreshOrder();

                Select(chat_type);
            }

            internal void Deactivate(ChatType _type)
            {
                if (_type == ChatType.Say)
                {
                    return;
                }

                // If the removed type is the current one, selection falls back to Say. Otherwise
                // the current type is reselected so its index follows the shrink: Party at index 3
                // in [Say, Shout, Tell, Party] becomes index 2 after Shout is removed, instead of
                // a stale 3 running past the end.
                var chat_type = ChatType;
                if (chat_type == _type)
                {
                    chat_type = ChatType.Say;
                }

                activeChatTypeCollection.Remove(_type);
                RefreshOrder();

                Select(chat_type);
            }
        }
    }
}
