/*
 * Keeps the scene's Light objects and lights built at runtime under this manager so they can be
 * destroyed together. SearchLightSceneAndAddLight adopts every Light found, removes the
 * Player_Equip_Lighting layer from its culling and records it. CreateLightObject builds a light
 * from a LightParameter, gives it the next ID and stores a copy of the parameter that holds the
 * new GameObject. DestroyLightObject removes one created light by ID, and DestroyLightAll removes
 * both groups and restarts IDs at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightManager : SingletonMonoBehaviour<LightManager>
{
    const string LIGHT_NAME = "Light_";
    const string LIGHT_NAME_FIELD = "FieldLight_";

    const int INVALID_LIGHT_ID = -1;

    /// <summary>
    /// Next ID handed out by CreateLightObject, counting up from 0.
    /// </summary>
    int light_id;
    List<LightParameter> list_light_parameter= new List<LightParameter>();
    List<Light> list_scene_light = new List<Light>();

    void Awake()
    {
        SetParent("SysManager");

        light_id = 0;
    }
    void Start()
    {
    }

    public void SearchLightSceneAndAddLight()
    {
        var lights = FindObjectsOfType<Light>();

        int id = 0;
        foreach (var l in lights) {

            scene_light_layer_setting(l);
            // Parenting under this manager keeps the adopted lights with it.
            l.transform.SetParent(transform);
            l.gameObject.name = LIGHT_NAME_FIELD + id;
   
            list_scene_light.Add(l);
        }
    }

    void scene_light_layer_setting(Light _light)
    {
        // -1 sets every culling bit. XOR then clears just the Player_Equip_Lighting bit; for
        // example, with that layer at 8, the mask becomes all bits except 256. If the mask lookup
        // returns 0, all layers stay lit.
        _light.cullingMask = -1;
        _light.cullingMask ^= Layer.MaskFromType(Layer.Type.Player_Equip_Lighting);
    }

    public int CreateLightObject(LightParameter _parameter)
    {
        if (_parameter == null) {
            return INVALID_LIGHT_ID;
        }
        
        // The ID is also written into the caller's parameter, so the caller can read it from there
        // as well as from the return value.
        _parameter.SetID(light_id++);

        var gameObject = new GameObject(LIGHT_NAME + _parameter.lightID);
        gameObject.transform.SetParent(transform);

        var light = gameObject.GetComponentWithAdd<Light>();
        gameObject.transform.position = _parameter.Position;
        gameObject.transform.rotation = _parameter.Rotation;
        light.type = _parameter.lightType;
        light.color = _parameter.Color;
        light.cullingMask = _parameter.lightLayer;
        light.intensity = _parameter.Intensity;

        // The stored entry is a memberwise copy, so later changes to the caller's parameter do not
        // affect it; only the copy gets the GameObject.
        LightParameter parameter = (LightParameter)_parameter.Clone();
        parameter.SetGameObject(gameObject);
        list_light_parameter.Add(parameter);

        return _parameter.lightID;
    }

    public void DestroyLightObject(int _id)
    {
        // ライトパラメーター検索
        var parameter = list_light_parameter.Find((LightParameter _param) => 
        {
            return _param.lightID == _id;
        });

        // An unknown ID is ignored.
        if (parameter == null) {
            return;
        }

        // リストから消して、GameObjectを削除する
        var gameObject = parameter.gameObject;
        if (null != gameObject) {
            Destroy(gameObject);
        }
        list_light_parameter.Remove(parameter);
    }

    public void DestroyLightAll()
    {
        // マップ上の作成したライトの削除
        foreach (var light in list_scene_light) {
            if (null == light) {
                continue;
            }
            if (null == light.gameObject) {
                continue;
            }
            Destroy(light.gameObject);
        }
        list_scene_light.Clear();

        // Lightパラメーター(リスト)削除
        foreach (var param in list_light_parameter) {
            if (null != param.gameObject) {
                Destroy(param.gameObject);
            }
        }
        list_light_parameter.Clear();

        // IDの初期化
        light_id = 0;
    }
}

public class LightParameter : System.ICloneable
{
    public LightParameter(LightType _light_type, Vector3 _position, Quaternion _rotation, Color _color)
    {
        lightType = _light_type;
        Position = _position;
        Rotation = _rotation;
        Color = _color;
        // -1 selects every culling layer, and intensity defaults to 1.
        lightLayer = -1;
        Intensity = 1;
        lightID = 0;
    }

    public int  lightID{ get; private set; }
    public GameObject gameObject { get; private set; }
    public LightType  lightType { get; private set; }
    public Vector3 Position { get; private set; }
    public Quaternion Rotation { get; private set; }
    public Color Color { get; private set; }
    public int  lightLayer { get; private set; }
    public int  Intensity { get; private set; }

    public void SetID(int _id)
    {
        lightID = _id;
    }

    public void SetLayer(int _layer)
    {
        lightLayer = _layer;
    }

    public void SetIntensity(int _intensity)
    {
        Intensity = _intensity;
    }

    public void SetGameObject(GameObject _game_object)
    {
        gameObject = _game_object;
    }

    /// <summary>
    /// A shallow copy: the value-type fields are duplicated, while the gameObject reference is
    /// shared.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
