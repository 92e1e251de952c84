using UnityEngine;
using Geo.MasterEffect;
using Geo.MasterData;
using Geo.Data;
using Geo.PacketUserData;
using Geo;
using SmartPhone;
using Geo.Common.Packet;
#if SDK_GREE
using GreeBatlleApi;
#endif
using Geo.Tutorials;
using Geo.Utility;
using Geo.Network;
class BossViewer
{
}
