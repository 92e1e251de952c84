/*
 * Fills one tutorial instruction panel for a given instruction type. SetIconImage switches between
 * the virtual-stick graphic and a skill-panel icon whose sprite and colour come from the battle
 * sprite manager and the skill panels. SetInstructionText looks up the matching instruction text
 * in the text data manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBtlInstructionRoot : MonoBehaviour
{
    [SerializeField]
    private GameObject virtual_stick;

    [SerializeField]
    private GameObject skill_panel;

    [SerializeField]
    private Image image_component_icon;

    [SerializeField]
    private Text text_component_instruction;


	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    /// <summary>
    /// システムチュートリアル時のアイコン画像の設定
    /// </summary>
    /// <param name="_type"></param>
   
    public void SetIconImage(TypeUiInstruction _type)
    {
        // Each handled type shows exactly one of the two graphics; the skill-panel types also set
        // the icon sprite and its tint.
        switch (_type)
        {
            // The movement instruction shows only the virtual stick, so the icon image keeps
            // whatever sprite it had before.
            case TypeUiInstruction.VirtualStick:
                this.virtual_stick.SetActive(true);
                this.skill_panel.SetActive(false);
                break;
            case TypeUiInstruction.AttackNormal:
                this.virtual_stick.SetActive(false);
                this.skill_panel.SetActive(true);              
                this.image_component_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(UIBtlSpritesManager.ActionType.SLASH_HORIZONTAL);
                this.image_component_icon.color = UIBtlSkillPanels.Instance.ActionColor(UIBtlSpritesManager.ActionType.SLASH_HORIZONTAL);
                break;
            case TypeUiInstruction.Jump:
                this.virtual_stick.SetActive(false);
                this.skill_panel.SetActive(true);
                this.image_component_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(UIBtlSpritesManager.ActionType.JUMP);
                this.image_component_icon.color = UIBtlSkillPanels.Instance.ActionColor(UIBtlSpritesManager.ActionType.JUMP);
                break;
            case TypeUiInstruction.AttackHeavy:
                this.virtual_stick.SetActive(false);
                this.skill_panel.SetActive(true);
                this.image_component_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                this.image_component_icon.color = UIBtlSkillPanels.Instance.ActionColor(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                break;
            // Predator and ComboPredator use the same vertical-slash button and colour as
            // AttackHeavy.
            case TypeUiInstruction.Predator:
                this.virtual_stick.SetActive(false);
                this.skill_panel.SetActive(true);
                this.image_component_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                this.image_component_icon.color = UIBtlSkillPanels.Instance.ActionColor(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                break;
            case TypeUiInstruction.ComboPredator:
                this.virtual_stick.SetActive(false);
                this.skill_panel.SetActive(true);
                this.image_component_icon.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.ActionButton(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                this.image_component_icon.color = UIBtlSkillPanels.Instance.ActionColor(UIBtlSpritesManager.ActionType.SLASH_VERTICAL);
                break;

            // Unhandled types leave both graphics and the icon unchanged.
            default:
                break;
        }
    }


    /// <summary>
    /// システムチュートリアル時の説明テキストの設定
    /// </summary>
    /// <param name="_type"></param>
    public void SetInstructionText(TypeUiInstruction _type)
    {
        // Starts empty, so an unhandled type clears the text instead of keeping the old one.
        string instruction_text = string.Empty;

        switch (_type)
        {
            case TypeUiInstruction.VirtualStick:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.Move);
                break;
            case TypeUiInstruction.AttackNormal:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.AttackNormal);
                break;
            case TypeUiInstruction.Jump:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.Jump);
                break;
            case TypeUiInstruction.AttackHeavy:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.AttackHeavy);
                break;
            case TypeUiInstruction.Predator:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.Predator);
                break;
            case TypeUiInstruction.ComboPredator:
                instruction_text = Singleton<TextDataManager>.Instance.GetInstructionText(WordsAndText.InstructionID.ComboPredator);
                break;
            default:
                break;
        }

        // Written in every case, including the default.
        this.text_component_instruction.text = instruction_text;
    }
}
