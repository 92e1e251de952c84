// Namespaces the debug screens name in using directives while no type of theirs is left in the
// client; declared here so those directives resolve.
namespace Geo.MasterEffect { }
namespace Geo.Data { }
namespace Geo.PacketUserData { }
namespace Geo.Tutorials { }
namespace Geo.Network { }
namespace Geo.UI { }
namespace Geo.Sound { }
