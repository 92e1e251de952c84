// Namespaces the field and battle files name in using directives while no type of theirs is left
// in the client; declared here so those directives resolve.
namespace Geo.Navigation { }
namespace Effect { }
namespace Reserve.LDP.SubParam { }
namespace SkillForConfig.Param { }
namespace SkillManagerParam { }
namespace ParkManagerParam { }
namespace SkillStatus { }
namespace Photon { }
namespace Geo.Common.Data { }
namespace Geo.Common.GameDeve { }
namespace Geo.Common.EventPackets { }
namespace Shadow { }
namespace Geo.Common.BattleData { }
namespace Geo.Common.PlayerParameter { }
namespace Norrarix.MasterData { }
namespace Norrarix.Global { }
