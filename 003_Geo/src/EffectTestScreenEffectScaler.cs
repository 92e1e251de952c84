/*
 * Scales this RectTransform by screen size against a 1920×1080 reference, in edit mode too. Each
 * axis ratio is clamped to 0.5–1.5 and the smaller one is used, so 1280×1080 gives min(0.67, 1.0)
 * = 0.67 and 3840×2160 gives 1.5. A screen dimension of zero keeps its ratio at 1.
 */
using Geo.Common;
using UnityEngine;

[ExecuteInEditMode]
public class EffectTestScreenEffectScaler
  : MonoBehaviour
{
    private const float SCREEN_SCALE_MIN = 0.5f;
    private const float SCREEN_SCALE_MAX = 1.5f;

    private void Reset()
    {
        update_scale();
    }

    private void Update()
    {
        update_scale();
    }

    private void update_scale()
    {
        var rt = this.GetComponent<RectTransform>();
        var scale = get_scale_rate() * Vector3.one;
        rt.localScale = scale;
    }

    private float get_scale_rate()
    {
        float res = 0f;

        float rh = 1f;
        float rv = 1f;

        if (0 < Screen.width) {
            rh = (float)Screen.width / (float)(1920);
        }

        if (0 < Screen.height) {
            rv = (float)Screen.height / (float)(1080);
        }

        rh = rh < SCREEN_SCALE_MIN ? SCREEN_SCALE_MIN : rh;
        rh = SCREEN_SCALE_MAX < rh ? SCREEN_SCALE_MAX : rh;
        rv = rv < SCREEN_SCALE_MIN ? SCREEN_SCALE_MIN : rv;
        rv = SCREEN_SCALE_MAX < rv ? SCREEN_SCALE_MAX : rv;

        res = rh < rv ? rh : rv;

        return res;
    }
}
