/*
 * Blends skinned mesh shader parameters between a normal look and an anger look over time.
 * AngerMaterial holds a state set by SwitchColor. While a transition runs, each frame adds the
 * frame time to its clock and passes the direction and clock to every AngerMaterialBlock. Each
 * block clamps the clock to its own fade time, turns it into a curve rate, and interpolates five
 * colour and gain values between its two property sets. It then writes them into every target
 * renderer's property block. Blocks are initialized in Awake, and a block that was not initialized
 * writes nothing.
 */
using UnityEngine;

[System.Serializable]
public class AngerMaterialProperty
{
    [SerializeField]
    public Color baseColor = Color.white;
    [SerializeField]
    public Color rimColor = Color.white;
    [SerializeField]
    public Color luminousColor = Color.white;
    [SerializeField]
    public float luminousGain = 0.5f;
    [SerializeField]
    public float shaderGain = 0.5f;
}

[System.Serializable]
public class AngerMaterialBlock
{
    private float last_time;
    private bool is_last_to_anger;

    /// <summary>
    /// Reused for every renderer on every frame; it is created in Initialize together with the
    /// cached shader property IDs.
    /// </summary>
    MaterialPropertyBlock property_block;
    private int property_base_color;
    private int property_rim_color;
    private int property_luminous_color;
    private int property_luminous_gain;
    private int property_shader_gain;

    [SerializeField]
    public SkinnedMeshRenderer[] arrayTargetMesh = new SkinnedMeshRenderer[0];

    [SerializeField]
    public AngerMaterialProperty propertyNormal = new AngerMaterialProperty();

    [SerializeField]
    public AngerMaterialProperty propertyAnger = new AngerMaterialProperty();

    [SerializeField]
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));

    [SerializeField]
    public float fadeTimeSec = 0.5f;

    public void Initialize()
    {
        property_block = new MaterialPropertyBlock();
        property_base_color = Shader.PropertyToID("_BaseColor");
        property_rim_color = Shader.PropertyToID("_RimColor");
        property_luminous_color = Shader.PropertyToID("_LuminousColor");
        property_luminous_gain = Shader.PropertyToID("_LuminousGain");
        property_shader_gain = Shader.PropertyToID("_ShaderGain");
    }

    public void UpdateColor(bool _to_anger, float _elapsed_time )
    {
        if(null == property_block)
        {
            return;
        }
        if(null == arrayTargetMesh )
        {
            return;
        }
        if(0 == arrayTargetMesh.Length)
        {
            return;
        }

        // Clamping makes every call after the fade ends pass the same time, so with an unchanged
        // direction the check below skips the writes. Because both fields start at zero and false,
        // a to-normal call with a time of exactly 0 also writes nothing.
        if(fadeTimeSec < _elapsed_time)
        {
            _elapsed_time = fadeTimeSec;
        }

        if(last_time == _elapsed_time)
        {
            if(is_last_to_anger == _to_anger)
            {
                return;
            }
        }

        is_last_to_anger = _to_anger;
        last_time = _elapsed_time;

        float phase = 1.0f;

        // A zero or negative fade time leaves phase at 1, so the change is immediate. For the
        // normal direction the phase is mirrored: with fadeTimeSec 0.5 and 0.1 seconds elapsed,
        // phase is 0.2 toward anger but 0.8 toward normal. A return to normal therefore always
        // starts from the end of the anger curve, wherever the previous fade stopped.
        if(fadeTimeSec > 0.0f)
        {
            phase = _elapsed_time / fadeTimeSec;
        }

        if(_to_anger == false)
        {
            phase = 1.0f - phase;
        }

        float rate = animationCurve.Evaluate(phase);

        Color base_color = Interpolator.ColorInterpolation(propertyNormal.baseColor, propertyAnger.baseColor, rate);
        Color rim_color = Interpolator.ColorInterpolation(propertyNormal.rimColor, propertyAnger.rimColor, rate);
        Color luminous_color = Interpolator.ColorInterpolation(propertyNormal.luminousColor, propertyAnger.luminousColor, rate);
        float luminous_gain = Interpolator.Interpolation(propertyNormal.luminousGain, propertyAnger.luminousGain, rate);
        float shader_gain = Interpolator.Interpolation(propertyNormal.shaderGain, propertyAnger.shaderGain, rate);

        for( int i = 0; i < arrayTargetMesh.Length; ++i )
        {
            SkinnedMeshRenderer set_mesh = arrayTargetMesh[i];

            if(null == set_mesh)
            {
                continue;
            }

            // The block is cleared and then refilled from the renderer, so other overrides already
            // on the renderer survive and only these five properties are overwritten.
            property_block.Clear();

            set_mesh.GetPropertyBlock(property_block);

            property_block.SetColor(property_base_color, base_color);
            property_block.SetColor(property_rim_color, rim_color);
            property_block.SetColor(property_luminous_color, luminous_color);
            property_block.SetFloat(property_luminous_gain, luminous_gain);
            property_block.SetFloat(property_shader_gain, shader_gain);

            set_mesh.SetPropertyBlock(property_block);
        }

    }
}

public class AngerMaterial : MonoBehaviour {

    private enum State
    {
        Non = 0,
        ToAnger,
        ToNormal,
    }

    private State current_state = State.Non;

    private float elapsed_time = 0.0f;

    [SerializeField]
    public AngerMaterialBlock[] arrayPropertyBlock = new AngerMaterialBlock[0];


    // Use this for initialization
    void Awake () 
    {
        //MaterialPropertyBlock を初期化する。

        if(null == arrayPropertyBlock)
        {
            return;
        }
        for( int i = 0; i < arrayPropertyBlock.Length; ++i )
        {
            var block = arrayPropertyBlock[i];

            if(null == block)
            {
                continue;
            }
            block.Initialize();
        }
    }
	
	// Update is called once per frame
	void Update () 
    {

        //現在のステートにしたがって、MaterialPropertyBlockを操作する。

        if(null == arrayPropertyBlock )
        {
            return;
        }
        if(0 == arrayPropertyBlock.Length)
        {
            return;
        }

        // Nothing is written until SwitchColor has been called at least once.
        if(State.Non == current_state)
        {
            return;
        }

        bool to_anger = (State.ToAnger == current_state);

        
        // The clock grows without bound. Each block clamps it to its own fade time, so blocks with
        // different fade times finish at different moments.
        elapsed_time += Time.deltaTime;

        for( int i = 0; i < arrayPropertyBlock.Length; ++i )
        {
            var block = arrayPropertyBlock[i];

            if(null == block)
            {
                continue;
            }
            block.UpdateColor(to_anger, elapsed_time);
        }
	}

    public void SwitchColor(bool _is_anger )
    {
        if(null == arrayPropertyBlock)
        {
            return;
        }
        if(0 == arrayPropertyBlock.Length)
        {
            return;
        }


        //さっきと同じだったら不要なので止める。
        State src_state = (_is_anger)?(State.ToAnger):(State.ToNormal);

        // Repeating the current direction is ignored so that a running fade is not restarted;
        // switching direction resets the clock to zero.
        if(current_state == src_state)
        {
            return;
        }

        current_state = src_state;
        elapsed_time = 0.0f;

    }

}
