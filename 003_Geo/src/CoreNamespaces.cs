// Namespaces the client's files name in using directives while no type of theirs is left in the
// client; declared here so those directives resolve.
namespace Geo.Utility { }
namespace Geo.DataAccess { }
namespace Geo.GameData { }
namespace Geo.Target { }
namespace Geo.Message { }
namespace Geo.Client.App { }
namespace Geo.Client.Menu.ErrorDialog.Base { }
namespace Geo.Client.Comm.Packet.Character { }
namespace GeoClient { }
namespace Garnorex.Network { }
namespace Garnorex.NetworkSystem { }
namespace Garnorex.Device { }
namespace Garnorex.Utility { }
// Shared-library namespaces the client names in using directives; an empty namespace of another
// assembly does not reach this one, so they are declared here too.
namespace Geo.Common.Util { }
namespace Geo.Common.World { }
namespace Geo.Common.UI { }
namespace Geo.Common.Unity { }
namespace Geo.Common.Utils { }
namespace Geo.Common.Packet.Order.Request { }
