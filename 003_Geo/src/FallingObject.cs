/*
 * Base for pooled title-screen falling objects. Create copies a prefab under one shared parent,
 * which is found once through a fixed UI path, and stores the copy and its transform. Subclasses
 * build Initialize, Activate and Update on top of those stored references. Whether the copy is
 * active is used as the in-use flag.
 */
using UnityEngine;


/// <summary>
/// 落下オブジェクトの抽象クラス
/// </summary>
public abstract class FallingObject
{
    #region メソッド

    public void Create(GameObject _game_object)
    {
        // The parent is static, so the lookup runs once for all instances. Create must come before
        // any other member is used, because falling_object starts null.
        if (FallingObject.root_object == null) {
			FallingObject.root_object = UIManager.FindChildObject(PATH_TITLE_FALLING_OBJECT);
        }

        GameObject tmp = (GameObject)MonoBehaviour.Instantiate(_game_object);
        tmp.transform.SetParent(FallingObject.root_object.transform);
        this.falling_object = tmp;
        this.obj_transform = this.falling_object.transform;
    }

    protected void SetActive(bool value)
    {
        this.falling_object.SetActive (value);
    }

    public bool GetActive()
    {
        return this.falling_object.activeSelf;
    }

    protected int CreateRandom(int _value)
    {
        // Scales a 0..1 random value up to an integer and takes the remainder, giving 0.._value-1.
        // For example, 0.123456789 gives 12345678 % 960 = 78. _value must be positive, since zero
        // throws a divide-by-zero exception.
        return (int)(UnityEngine.Random.value * 100000000.0f) % _value;
    }

    #endregion

    #region 抽象メソッド

    public abstract void Initialize();

    public abstract void Activate();

    public abstract void Update();

    #endregion

    #region プロパティ

    protected GameObject falling_object { get; set; }

    protected Transform obj_transform { get; set; }

    #endregion

    #region プライベートメンバ変数

	/// <summary>
	/// タイトル落下物へのパス
	/// </summary>
	private const string PATH_TITLE_FALLING_OBJECT = "Title/TitleFallingObject/Masker";

    /// <summary>
    /// FallingObjectの親ゲームオブジェクト
    /// </summary>
    private static GameObject root_object;

    #endregion
}
