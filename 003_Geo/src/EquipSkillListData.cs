/*
 * Builds the combined list of skills across all equipped items. For each item it reads arms skill
 * slots 0 to 3 and, if active, the special skill. Complex skills are expanded into their parts,
 * and entries with Id 0 are dropped. Skills that share an Id are merged into one stored clone
 * through GainLevel, and the result is sorted by level, highest first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EquipSkillListData
{


	//============================================================
	// メンバ.
	//============================================================
	private List<IEquipSkillData> list_skill_data = new List<IEquipSkillData>();


	//============================================================
	// 参照系.
	//============================================================
	public List<IEquipSkillData> listSkillData
	{
		get
		{
			// Returns a new List each call, so callers can change it without changing the stored
			// list; the elements themselves are the same objects.
			return new List<IEquipSkillData>( list_skill_data );
		}
	}


	//============================================================
	// スキルデータのリストを作る.
	//============================================================
	public void ChangeSkillList()
	{
		list_skill_data.Clear();

		CharaParam chara_param = SingletonMonoBehaviour<GameManager>.Instance.charaParam;
		// Without character parameters, the list is left empty.
		if( chara_param == null )
		{
			return;
		}

		var items = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection.GetEquipDetailData();
		for( int i = 0; i < items.Count; ++i )
		{
			add_skill( items[ i ].itemParameter );
		}

		sort();
	}


	private void add_skill( InventoryItemParameter _parameter )
	{
		if( _parameter == null )
		{
			return;
		}

		var collection = _parameter.armsSkillCollection;
		if( collection == null )
		{
			return;
		}

		// Reads exactly the four slots 0 to 3; null slots are skipped.
		for( int i = 0; i < 4; ++i )
		{
			EquipSkill skill = collection.GetArmsSkill( i );
			if( skill != null )
			{
				add_skill( skill );
			}
		}

		// 墨ましスキル.
		if( collection.specialSkill != null && collection.specialSkill.isActiveSkill )
		{
			add_skill( collection.specialSkill );
		}
	}


	private void add_skill( EquipSkill[] _array_skill )
	{
		if( _array_skill == null )
		{
			return;
		}

		foreach( var skill in _array_skill )
		{
			add_skill( skill );
		}
	}


	private void add_skill( EquipSkill _skill )
	{
		List<IEquipSkillData> skill_list = new List<IEquipSkillData>();
		if( !_skill.isComplex )
		{
			if( _skill.skillData.Id != 0 )
			{
				skill_list.Add( _skill.skillData );
			}
		}
		else
		{
			foreach( var skill in _skill.arrayComplexSkillData )
			{
				if( skill.Id != 0 )
				{
					skill_list.Add( skill );
				}
			}
		}
		
		// すでに登録されているスキルかチェックして、登録されているならレベルを入れ替える.
		foreach( EquipSkillData skill in skill_list )
		{
			EquipSkillData same_skill_data = null;
			foreach( EquipSkillData data in list_skill_data )
			{
                if( skill.Id == data.Id )
				{
					same_skill_data = data;
					break;
				}
			}
			if( same_skill_data != null )
			{
				// On a matching Id, the level goes into the entry already stored, which is a
				// clone, and no second entry is added.
				same_skill_data.GainLevel( skill.Lv );
			}
			else
			{
				list_skill_data.Add( skill.Clone() );
			}
		}
	}


	private void sort()
	{
		if( list_skill_data == null )
		{
			return;
		}

		// b.Lv - a.Lv sorts from the highest level down, for example 5, 3, -2. List.Sort is not
		// stable, so skills with equal levels can come out in any order.
		list_skill_data.Sort( ( IEquipSkillData a, IEquipSkillData b ) =>
		{
			return b.Lv - a.Lv;
		} );
	}
}
