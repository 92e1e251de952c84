/*
 * Turns bloom on the main camera on or off. BloomOptimizedParameter holds a threshold, intensity,
 * blur size and iteration count, and copies them onto a BloomOptimized component. SetEnable(false)
 * destroys the component immediately and clears the static reference. SetEnable(true) gets or adds
 * the component on the GameManager's main camera object, gives it the "Hidden/FastBloom" shader
 * from ShaderManager, and applies the default values.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/** @file ImageEffectBloomOptimized.cs
 *  @brief
 */

/// <summary> bloom設定 </summary>
public class BloomOptimizedParameter
{
	/// <summary> コンストラクタ </summary>
	public BloomOptimizedParameter(float _threshold, float _intensity, float _blur_size, int _blur_iter)
	{
		Threshold	   = _threshold;
		Intensity	   = _intensity;
		blurSize	   = _blur_size;
		blurIterations = _blur_iter;
	}

	public float Threshold { get; private set; }
	public float Intensity { get; private set; }
	public float blurSize { get; private set; }
	public int blurIterations { get; private set; }
	/// <summary>
	/// A null component is ignored.
	/// </summary>
	public void SetToBloom(BloomOptimized _bloom)
	{
		if(null == _bloom)
		{
			return;
		}

		_bloom.threshold       = Threshold;
		_bloom.intensity       = Intensity;
		_bloom.blurSize        = blurSize;
		_bloom.blurIterations  = blurIterations;
	}
};

/// <summary> bloom表示更新クラス </summary> 
public static class ImageEffectBloomOptimized
{
    /// <summary>
    /// Defaults applied on every enable: threshold 0.45, intensity 0.77, blur size 1.2, and one
    /// blur iteration.
    /// </summary>
    private const float DEFAULT_THRESHOLD = 0.45f;
    private const float DEFAULT_INTENSITY = 0.77f;
    private const float DEFAULT_BLURSIZE = 1.2f;
    private const int DEFAULT_BLURITERATIONS = 1;

	/// <summary> カメラのBloomオプティマイズ </summary> 
	private static BloomOptimized bloom_opt_component = null;
	/// <summary> デフォルトのbloom設定 </summary> 
	private static BloomOptimizedParameter bloom_param_default = new BloomOptimizedParameter(DEFAULT_THRESHOLD, DEFAULT_INTENSITY, DEFAULT_BLURSIZE, DEFAULT_BLURITERATIONS);
    public static BloomOptimized bloomOptimized
    {
        get { return bloom_opt_component; }
    }

    /// コンポネントの有効無効設定
    public static void SetEnable(bool _bis_enable)
    {
        if (!_bis_enable)
        {
            if(null != ImageEffectBloomOptimized.bloom_opt_component)
            {
                // DestroyImmediate removes the component at once instead of at the end of the
                // frame, so bloom stops right away.
                BloomOptimized.DestroyImmediate(ImageEffectBloomOptimized.bloom_opt_component);
                ImageEffectBloomOptimized.bloom_opt_component = null;
            }
            return;
        }

        GameObject main_camera_obj = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject;
        // With no main camera, nothing is added and the stored reference is left as it was.
        if(null == main_camera_obj)
        {
            return;
        }
        // Enabling again reuses an existing component and overwrites its settings with the
        // defaults.
        ImageEffectBloomOptimized.bloom_opt_component = main_camera_obj.GetComponentWithAdd<BloomOptimized>();
        ImageEffectBloomOptimized.bloom_opt_component.fastBloomShader = SingletonMonoBehaviour<ShaderManager>.Instance.Find("Hidden/FastBloom");

        ImageEffectBloomOptimized.bloom_param_default.SetToBloom(ImageEffectBloomOptimized.bloom_opt_component);
    }
}
