/*
 * Turns a response or event code from the server into a new packet object of the matching type. A
 * fixed switch in each Create method handles a set of codes directly. Any other code is looked up
 * in one of two static dictionaries of creator objects. The static constructor fills those
 * dictionaries through the subsystems' RegisterPacket calls and one direct event registration. A
 * code with neither a switch case nor a registered creator gives null, so callers must be ready
 * for a null packet.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Client.Comm.Packet.Character;
using Geo.Common;
using Geo.Common.PacketCode;

namespace Geo.Client.Comm {
    public class PacketFactory {
        /// <summary>
        /// Keyed by code, with one creator per code; the first creator registered for a code is the
        /// one that stays.
        /// </summary>
        private static Dictionary<ResponseCode, IResponsePacketCreator> respons_packet_dictionary;
        private static Dictionary<EventCode, IEventPacketCreator> event_packet_dictionary;

        /// <summary>
        /// Both dictionaries are created before any registration call below, because the Register
        /// methods add to them. Duplicate codes are ignored, so when two registrations use the same
        /// code, the one that runs first wins.
        /// </summary>
        static PacketFactory() {
            respons_packet_dictionary = new Dictionary<ResponseCode, IResponsePacketCreator>();
            event_packet_dictionary = new Dictionary<EventCode, IEventPacketCreator>();
            InventorySystem.RegisterPacket();
            EquipSystem.RegisterPacket();
            RegisterEventPacket(EventCode.ChangeOwnMainParameter, new ChangeOwnMainParameterEventHandler());
            CharacterSystem.RegisterPacket();
        }

        /// <summary>
        /// A switch case wins over the dictionary: a creator registered for a code listed here,
        /// such as Login, is never reached.
        /// </summary>
        public static PacketBase CreateResponsePacket(ResponseCode _code) {
            switch (_code) {
            case ResponseCode.Login:
                return new Geo.Common.Packet.LoginRes();
            case ResponseCode.Logout:
                return new Geo.Common.Packet.LogoutRes();
            case ResponseCode.AuthBNID:
                return new Geo.Common.Packet.AuthBNIDRes();
            case ResponseCode.CreatePlayer:
                return new Geo.Common.Packet.CreatePlayerRes();
            case ResponseCode.Admin:
                return new Geo.Common.Packet.AdminRes();
            case ResponseCode.FieldEntrant:
                return new Geo.Common.Packet.FieldEntrantRes();
            case ResponseCode.RetainPlayerAll:
                return new Geo.Common.Packet.RetainPlayerAllRes();
            case ResponseCode.RetainPlayer:
                return new Geo.Common.Packet.RetainPlayerRes();
            case ResponseCode.DeleteOwnPlayer:
                return new Geo.Common.Packet.DeleteOwnPlayerRes();
            default:
                // Returns null when no creator was registered for the code.
                PacketBase packet = create_response_packet_from_dictionary( _code );
                return packet;
            }
        }

        public static PacketBase CreateEventPacket(EventCode _code) {
            switch (_code) {
            case EventCode.FieldExit:
                return new Geo.Common.Packet.FieldExitEvent();
            case EventCode.Dead:
                return new Geo.Common.Packet.DeadEvent();
            case EventCode.DropList:
                return new Geo.Common.Packet.DropListEvent();
            case EventCode.DashStateRequest:
                return new Geo.Common.Packet.DashStateRequestEvent();
            default:
                // Returns null when no creator was registered for the code.
                PacketBase packet = create_event_packet_from_dictionary( _code );
                return packet;
            }
        }

        /// <summary>
        /// A duplicate code returns silently, with no error and no replacement. For example, a
        /// second registration for a code that is already present leaves the first creator in
        /// place.
        /// </summary>
        public static void RegisterResponsePacket(ResponseCode _response_code, IResponsePacketCreator _packet_creator) {
            if(respons_packet_dictionary.ContainsKey( _response_code )) {
                return;
            }
            respons_packet_dictionary.Add( _response_code, _packet_creator );
        }

        public static void RegisterEventPacket(EventCode _event_code, IEventPacketCreator _packet_creator) {
            if(event_packet_dictionary.ContainsKey( _event_code )) {
                return;
            }
            event_packet_dictionary.Add( _event_code, _packet_creator );
        }

        /// <summary>
        /// Hands back whatever the registered creator builds for this code, or null when the code
        /// has no entry.
        /// </summary>
        private static PacketBase create_response_packet_from_dictionary(ResponseCode _response_code) {
            IResponsePacketCreator creator;
            if(respons_packet_dictionary.TryGetValue( _response_code, out creator )) {
                return creator.CreateResponsePacket();
            }
            return null;
        }

        private static PacketBase create_event_packet_from_dictionary(EventCode _event_code) {
            IEventPacketCreator creator;
            if (event_packet_dictionary.TryGetValue( _event_code, out creator )) {
                return creator.CreateEventPacket();
            }
            return null;
        }
    }
}
