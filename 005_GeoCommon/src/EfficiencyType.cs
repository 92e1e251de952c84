namespace Geo.Common
{
    /// <summary>
    /// The four bands EfficiencyTypeCalculator sorts a damage efficiency into, smallest first.
    /// Each band also goes by its short and its hit-strength name.
    /// </summary>
    public enum EfficiencyType
    {
        Small = 0,
        Middle = 1,
        Large = 2,
        ExtraLarge = 3,
        S = Small,
        M = Middle,
        L = Large,
        XL = ExtraLarge,
        Weak = Small,
        Normal = Middle,
        Noraml = Middle,
        Strong = Large,
        Massive = ExtraLarge,
    }
}
