/// <summary>
/// Holds a weapon's base attribute, its optional enhancement and their total. The first constructor
/// sets the total to the base plus the enhancement using ArmsAttribute's + operator. When the
/// enhancement is null, the total is the same object as the base rather than a new one. The copy
/// constructor builds a new ArmsAttribute from each non-null member of the source and leaves null
/// members null.
/// </summary>
public class ArmsAttributeCollection
{
    public readonly ArmsAttribute BaseAttribute;    // 属性値
    public readonly ArmsAttribute EnhanceAttribute; // 武器強化での強化分
    public readonly ArmsAttribute TotalAttribute;   // 属性値 + 武器強化での強化分
    public ArmsAttributeCollection(
        ArmsAttribute _base,
        ArmsAttribute _enhance)
    {
        BaseAttribute = _base;
        EnhanceAttribute = _enhance;

        if (EnhanceAttribute == null) 
        { 
          TotalAttribute = BaseAttribute; 
        } else {
          TotalAttribute = _base + _enhance;
        }
    }

    //! コピーコンストラクタ
    public ArmsAttributeCollection(
        ArmsAttributeCollection _src_collection)
    {
        if (_src_collection.BaseAttribute != null)
        {
            BaseAttribute = new ArmsAttribute(_src_collection.BaseAttribute);
        }
        if (_src_collection.EnhanceAttribute != null)
        {
            EnhanceAttribute = new ArmsAttribute(_src_collection.EnhanceAttribute);
        }
        if (_src_collection.TotalAttribute != null)
        {
            TotalAttribute = new ArmsAttribute(_src_collection.TotalAttribute);
        }
    }
}
