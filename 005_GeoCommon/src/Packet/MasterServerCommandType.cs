namespace Geo.Common.Packet
{
    public enum MasterServerCommandType : byte
    {
        /// <summary>
        /// 空いているGameServerの問い合わせ
        /// </summary>
        SelectFreeGameServer,
        /// <summary>
        /// Requests the list of game servers known to the master.
        /// </summary>
        GameServerList,
        /// <summary>
        /// （負荷分散で）選択されたGameServer
        /// </summary>
        SelectGameServer,
        // The same values under the names the client uses.
        SELECT_FREE_SERVER = SelectFreeGameServer,
        GAME_SERVER_LIST = GameServerList,
        SELECT_SERVER = SelectGameServer,
    }
}
