/*
 * Places tutorial instruction panels in the scene: Awake publishes the instance in a static field,
 * and InstantiateRoot clones the prefab under a set parent.
 */
using UnityEngine;

public class UIBtlInstruction : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and overwritten by each later instance that wakes.
    /// </summary>
    public static UIBtlInstruction Instance = null;

    void Awake()
    {
        Instance = this;
    }

    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private Transform transform_parent;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Spawns a new panel each time it is called; the caller owns the returned object.
    /// </summary>
    public UIBtlInstructionRoot InstantiateRoot()
    {
        var obj = Instantiate(prefab);
        // SetParent keeps the world transform by default, so local position and scale are reset
        // afterwards to sit at the parent's origin at unit scale.
        obj.transform.SetParent(transform_parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        // Returns null if the prefab has no UIBtlInstructionRoot component.
        return obj.GetComponent<UIBtlInstructionRoot>();
    }
}
