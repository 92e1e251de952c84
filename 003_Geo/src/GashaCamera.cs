/*
 * Letterboxes or pillarboxes the gacha camera so its viewport keeps the 1920x1080 aspect ratio,
 * computing the camera rect once in Awake from the current screen size.
 */
using UnityEngine;

public class GashaCamera : MonoBehaviour {
    //********************
    //
    //ガシャカメラ
    //
    //********************

    //定数群****************************************
    const float GASHA_AREA_W = 1920;
    const float GASHA_AREA_H = 1080;

    //セーブ対象外パラ********************************
    //Inspectorでセットするカメラ

    [SerializeField] Camera gasha_camera;


    void Awake() {
        set_camera_rect();
    }

    void Start () {
	
	}
	
	void Update () {
	
	}

    //カメラの表示範囲の調整
    void set_camera_rect() {
        float standard_rate = GASHA_AREA_W / GASHA_AREA_H; //アスペクト比(基準)
        float current_rate = (float)Screen.width / (float)Screen.height; //アスペクト比(現在)

        // A wider screen gets side bars. For example, 2400x1080 gives 2.222 against 1.778, so the
        // width is 0.8 and x is 0.1. A narrower 4:3 screen gets height 0.75 and y 0.125.
        if (current_rate > standard_rate) { //横長
            float current_width = standard_rate / current_rate;
            gasha_camera.rect = new Rect((1f - current_width) / 2f, 0f, current_width, 1f);
        }
        else { //縦長
            float current_height = current_rate / standard_rate;
            gasha_camera.rect = new Rect(0f, (1f - current_height) / 2f , 1f, current_height);
        }
    }
}
