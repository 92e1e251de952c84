/// <summary>
/// Wraps rect transform anchored position, size delta and pivot as float pairs, plus visibility.
/// </summary>
public interface IUguiRectTransform
{
    void SetAnchoredPosition(float _x, float _y);
    void SetSizeDelta(float _dx, float _dy);
    void SetPivot(float _px, float _py);
    bool isVisible { get; }
    void SetVisible(bool _bvisible);
}
