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
using System.Runtime.ExceptionServices;


public class CaptureMemoryParameter {
	public CaptureMemoryParameter() {
	}
}

public class DebugCaptureMemory {
	public DebugCaptureMemory() {
	}
}
