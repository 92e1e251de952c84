// Stand-in for DG.Tweening (the tween library the client names). LoginController, SlotTabMenu and
// SlotTitleMenu import the namespace but start no tween, so its entry class holds no member.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
