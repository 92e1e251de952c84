// Namespaces that files of the shared library and of the client name in using directives while
// no type of theirs stands in them; declared here so those directives resolve.
namespace Garnorex.Buffers { }
namespace Garnorex.Extensions { }
namespace Garnorex.PacketServices { }
namespace Garnorex.Common { }
namespace Geo.Common.DataCarry { }
namespace Geo.Common.ReferenceData { }
namespace Geo.Common.BattleData { }
namespace Geo.Common.Data { }
namespace Geo.Common.DataTables { }
namespace Geo.Common.Equip { }
namespace Geo.Common.EventPackets { }
namespace Geo.Common.Game { }
namespace Geo.Common.GameDeve { }
namespace Geo.Common.Message { }
namespace Geo.Common.Packet.Order.Request { }
namespace Geo.Common.PlayerParameter { }
namespace Geo.Common.Reward { }
namespace Geo.Common.ServerMaster { }
namespace Geo.Common.UI { }
namespace Geo.Common.Unity { }
namespace Geo.Common.Util { }
namespace Geo.Common.Utils { }
namespace Geo.Common.World { }
