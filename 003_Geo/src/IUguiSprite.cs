/*
 * Sets an image's sprite, image type and color.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IUguiSprite
{
    void SetSprite(Sprite _sprite);
    void SetSpriteType(Image.Type _image_type);
    void SetSpriteColor(Color _color);

}
