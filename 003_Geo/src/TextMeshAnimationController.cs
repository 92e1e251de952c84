/*
 * Animates a TextMesh's character size and color between the values in a ParamTextMeshAnimation.
 * RunAnimation stores the parameters, writes the start values of the enabled parts and resets the
 * clock. Each Update then interpolates at the current elapsed time, checks it against the
 * duration, and only afterwards adds the frame time. So the first Update interpolates at time 0,
 * and the ending Update uses an elapsed time at or past the duration.
 */
using UnityEngine;

public class TextMeshAnimationController : MonoBehaviour 
{
    bool flg_initialized = false;   //初期化フラグ
    public bool isAnimationEnd { get; private set; }   //アニメーションが終了したかフラグ
    TextMesh text_mesh = null;    //アニメーション対象テキストメッシュ
    ParamTextMeshAnimation param_anim;  //アニメーション用パラメータ
    float current_time = 0.0f;

	private void Awake () 
    {
        // Update and RunAnimation expect a TextMesh on this same object.
        text_mesh = transform.GetComponent<TextMesh>();

        //最初はアニメーションが終了している状態
        isAnimationEnd = true;
        // RunAnimation does nothing until Awake has run and set this flag.
        flg_initialized = true;
	}


	private void Start () 
	{
	
	}
	

	private void Update () 
	{
        // isAnimationEnd starts true, so nothing runs before the first RunAnimation call.
        if( isAnimationEnd )
            return;


        //値の補間処理
        do_interpolation();


        //アニメーション終了条件をクリアしていたら
        if( current_time >= param_anim.animationTime )
        {
            //アニメーション終了
            isAnimationEnd = true;
        }

        //経過時間を更新
        current_time += Time.deltaTime;
	}


    /// <summary>
    /// 値の補間処理を行う
    /// </summary>
    void do_interpolation()
    {
        //サイズのアニメーション処理
        if (param_anim.flgScaleAnimation)
        {
            text_mesh.characterSize = Interpolator.Interpolation(
                param_anim.animationScaleMin,
                param_anim.animationScaleMax,
                current_time, param_anim.animationTime,
                param_anim.scaleInterpolation);
        }

        //色のアニメーション処理
        if (param_anim.flgColorAnimation)
        {
            text_mesh.color = Interpolator.ColorInterpolation(
                param_anim.animationColorMin,
                param_anim.animationColorMax,
                current_time, param_anim.animationTime,
                param_anim.colorInterpolation);
        }
    }


    /// <summary>
    /// アニメーションを開始する
    /// </summary>
    public void RunAnimation( ParamTextMeshAnimation _param )
    {
        //初期化処理を行っているかチェック
        if( false == flg_initialized )
            return;


        // Only a reference is stored, so changes made later to the parameter object are seen by
        // the running animation.
        param_anim = _param;


        //サイズのアニメーションが有効な場合は
        if( param_anim.flgScaleAnimation )
        {
            //開始位置を開始値に設定する
            text_mesh.characterSize = param_anim.animationScaleMin;
        }


        //色のアニメーションが有効な場合は
        if( param_anim.flgColorAnimation )
        {
            //開始位置を開始値に設定する
            text_mesh.color = param_anim.animationColorMin;
        }

        current_time = 0.0f;
        // Calling again mid-animation restarts from the start values.
        isAnimationEnd = false;
    }
}
