/*
 * Describes one skill tree group as plain data. Panels hold a skill ID, a grid position and
 * connecter IDs; connecters hold a position and an orientation. SkillTreeDataIO fills it from
 * JSON.
 */
using System.Collections.Generic;

public class SkillTreeData {
	#region Data Members
	public class PanelData
	{
		public int skillID {set; get;}
		public int posX {set; get;}
		public int posY {set; get;}
		public int[] arrayConnecterID {set; get;}
	}
	public class ConnecterData
	{
		public bool isHorizontal{set;get;}
		public int posX {set; get;}
		public int posY {set; get;}
	}
	public int skillGroupID {set;get;}
	public List<PanelData> listPanel = new List<PanelData> ();
	public List<ConnecterData> listConnecter = new List<ConnecterData> ();

	#endregion
}
