// Stand-in for SmartPhone (the platform plug-in library the client names). DebugMemory, BossViewer
// and debug_capture_memory import the namespace but call nothing from it, so its one class holds
// no member.
namespace SmartPhone
{
	public static class SmartPhonePlugin
	{
	}
}
