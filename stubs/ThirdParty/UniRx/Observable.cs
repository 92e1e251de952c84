// Stand-in for UniRx (the reactive-extensions library for the engine that the client names; no
// NuGet package serves it). AttackParameterDataManager imports the namespace but calls nothing
// from it, so its entry class holds no member.
namespace UniRx
{
	public static class Observable
	{
	}
}
