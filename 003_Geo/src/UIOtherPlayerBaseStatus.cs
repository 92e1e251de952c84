/*
 * Shows another player's six base stats and level as text, with the two header labels set up once
 * in Awake. SetStatus only writes values and keeps no state, so it can be called again to refresh
 * the numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOtherPlayerBaseStatus : MonoBehaviour
{
  [System.Serializable]
  public class AttachObject
  {
    public AttachLabel TitleLabel;
    public AttachLabel LevelLabel;
    public Text TextLevelNum;
    public Text TextPower;
    public Text TextTechnic;
    public Text TextMind;
    public Text TextVit;
    public Text TextIntelligence;
    public Text TextLuck;
  }

  [SerializeField]
  private AttachObject attach_object = null;

  // Use this for initialization
  private void Awake()
  {
    attach_object.TitleLabel.LabelSetting();
    attach_object.LevelLabel.LabelSetting();
  }


  /// <summary>
  /// Each value is turned into text with ToString and replaces the previous text, so after two
  /// calls only the second set of numbers is shown.
  /// </summary>
  public void SetStatus( int _power, int _technic, int _mind, int _vit, int _intelligence, int _luck, int _level )
  {
    attach_object.TextPower.text        = _power.ToString();
    attach_object.TextTechnic.text      = _technic.ToString();
    attach_object.TextMind.text         = _mind.ToString();
    attach_object.TextVit.text          = _vit.ToString();
    attach_object.TextIntelligence.text = _intelligence.ToString();
    attach_object.TextLuck.text         = _luck.ToString();
    attach_object.TextLevelNum.text     = _level.ToString();
  }
}
