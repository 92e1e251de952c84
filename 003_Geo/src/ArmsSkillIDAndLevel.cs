/// <summary>
/// Holds an arms skill ID and level pair, set once in the constructor and read-only from outside.
/// </summary>
public class ArmsSkillIDAndLevel
{
	//--------------------------------------
	//	variable
	//--------------------------------------
	public int armsSkillID { get; private set; }
	public int armsSkillLv { get; private set; }

	//--------------------------------------
	//	constructor
	//--------------------------------------
	public ArmsSkillIDAndLevel(int _arms_skill_id, int _arms_skill_lv)
	{
		armsSkillID = _arms_skill_id;
		armsSkillLv = _arms_skill_lv;
	}
}
