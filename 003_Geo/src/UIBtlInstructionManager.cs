/*
 * Holds at most one instruction panel at a time. It creates the panel hidden, fills it and shows
 * it on Open, hides it on Close, and destroys it on Delete. Open and Close need
 * CreateInstructionRoot to have been called first.
 */
using UnityEngine;

public class UIBtlInstructionManager : SingletonMonoBehaviour<UIBtlInstructionManager>
{
    /// <summary>
    /// Null until CreateInstructionRoot runs and again after DeleteInstructionRoot.
    /// </summary>
    private UIBtlInstructionRoot root;

	void Awake()
    {
        SetParent("UIBtlManager");
    }

	// Use this for initialization
	void Start ()
    {
	
	}

    public void CreateInstructionRoot()
    {
        // Relies on UIBtlInstruction's Awake having already stored its instance.
        var instruction = UIBtlInstruction.Instance;

        root = instruction.InstantiateRoot();
        // Created hidden, so nothing shows until Open.
        root.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when no panel exists, so it can be called more than once.
    /// </summary>
    public void DeleteInstructionRoot()
    {
        if(root == null)
        { return; }

        Destroy(root.gameObject);

        root = null;
    }

    //システムチュートリアル中のナビゲーションを開く
    public void Open(TypeUiInstruction _type)
    {
        // Text and icon are set before activating, so the panel never shows stale content.
        root.SetInstructionText(_type);
        root.SetIconImage(_type);
        root.gameObject.SetActive(true);
    }

    //システムチュートリアル中のナビゲーションを閉じる
    public void Close()
    {
        root.gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
