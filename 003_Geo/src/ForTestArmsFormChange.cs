/*
 * Pressing PageDown switches the ArmsMotion on the same object from Blade to Gun, and from any
 * other form to Blade, by calling ChangeForm with 1f.
 */
using UnityEngine;

public class ForTestArmsFormChange
  : MonoBehaviour
{
    private ArmsMotion arms_motion;

    private void Awake()
    {
        arms_motion = transform.GetComponent<ArmsMotion>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            if (arms_motion.currentForm == ArmsMotion.ARMS_FORM.Blade)
            {
                arms_motion.ChangeForm(ArmsMotion.ARMS_FORM.Gun, 1f);
            }
            else
            {
                arms_motion.ChangeForm(ArmsMotion.ARMS_FORM.Blade, 1f);
            }
        }
    }
}
