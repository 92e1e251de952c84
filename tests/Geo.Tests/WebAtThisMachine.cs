using System.Runtime.CompilerServices;

// The client reads its web settings once in places (AssetBundleSettings builds its address from
// them on first use), so every test that starts the client finds them pointed at this machine's
// folders (stubs/web beside the tests) before any test runs; a test may point them elsewhere on
// this machine.
internal static class WebAtThisMachine
{
	[ModuleInitializer]
	internal static void Point()
	{
		GeoHost.PointWebAt(GeoHost.DefaultWebRoot);
	}
}
