/*
 * Holds the bullet, element, count and size for a gun and chooses its display text: bullet types
 * at or after ARGM_S in enum order show the count, and earlier types show the size name.
 */
using UnityEngine;
using Geo.Common;

public class GunParam {

	public UIBtlSpritesManager.BulletType Bullet;
	public UIBtlSpritesManager.ElementType Element;
	public int Num;
    public BulletSize Size;

    public GunParam()
    {
        Bullet = UIBtlSpritesManager.BulletType.BULLET;
        Element = UIBtlSpritesManager.ElementType.NONE;
        Num = 0;
        Size = BulletSize.S;
    }

    public string strText
    {
        get
        {
            if( (int)this.Bullet >= (int)UIBtlSpritesManager.BulletType.ARGM_S )
            {
                return Num.ToString();
            }
            else
            {
                return Size.ToString();
            }
        }
    }
	
}
