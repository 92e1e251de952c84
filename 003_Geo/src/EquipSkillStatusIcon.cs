/*
 * Shows a level-strength indicator for a skill: an "invalid" marker, or one to three up or down
 * icons. Awake collects each group's Image children, including inactive ones, and Change picks the
 * group and how many of its images to show.
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipSkillStatusIcon : MonoBehaviour
{


	//============================================================
	// メンバー変数.
	//============================================================
	[SerializeField]
	private EquipSkillIcon icon_up;
	[SerializeField]
	private EquipSkillIcon icon_down;
	[SerializeField]
	private EquipSkillIcon icon_invalid;


	//============================================================
	// データクラス.
	//============================================================
	[System.Serializable]
	private class EquipSkillIcon
	{
		[SerializeField]
		private GameObject gobj_root;


		Image[] images = new Image[0];


		public void Initalize()
		{
			// The true argument includes inactive children, so images hidden earlier are still
			// found for later Show calls.
			images = gobj_root.GetComponentsInChildren<Image>(true);
		}


		public void Show()
		{
			gobj_root.SetActive(true);
			for(int i = 0; i < images.Length; ++i)
			{
				images[ i ].gameObject.SetActive( true );
			}
		}


		/// <summary>
		/// Activates the first _show_icon_count images in the order they were collected and
		/// deactivates the rest.
		/// </summary>
		public void Show( int _show_icon_count )
		{
			gobj_root.SetActive( true );
			for( int i = 0; i < images.Length; ++i )
			{
				if (i < _show_icon_count)
				{
					images[i].gameObject.SetActive(true);
				}
				else
				{
					images[i].gameObject.SetActive(false);
				}
			}
		}


		public void Hide()
		{
			gobj_root.SetActive( false );
		}
	}


	//============================================================
	// 生成/初期化処理.
	//============================================================
	private void Awake()
	{
		icon_up.Initalize();
		icon_down.Initalize();
		icon_invalid.Initalize();
	}


	//============================================================
	// 変更処理.
	//============================================================
	public void Change( IEquipSkillData _skill_data )
	{
		// The icon count comes from the absolute level: 1 to 3 gives one icon, 4 to 6 gives two
		// and 7 or more gives three. For example, Lv -5 gives two down icons. Lv 0 gives one down
		// icon, because only positive levels use the up group.
		int lv = _skill_data.Lv;
		int abs = Mathf.Abs(lv);
		int icon_count = 1;
		if(abs > 6)
		{
			icon_count = 3;
		}
		else if( abs >= 4 )
		{
			icon_count = 2;
		}

		// All three groups are hidden first, so at most one group is visible afterwards.
		icon_up.Hide();
		icon_down.Hide();
		icon_invalid.Hide();

		if(!_skill_data.isValid)
		{
			icon_invalid.Show();
			return;
		}

		if (lv > 0)
		{
			icon_up.Show(icon_count);
		}
		else
		{
			icon_down.Show(icon_count);
		}
	}
}
