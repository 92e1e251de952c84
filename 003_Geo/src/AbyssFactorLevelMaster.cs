/*
 * Copies one factor-level row into properties and turns its eight effect ID/value column pairs
 * into the effect list exposed as listEffect. Each slot whose ID is not INVALID_EFFECT_ID is cast
 * to AbyssFactorEffect.EffectType and handed, with its value, to two factories in turn:
 * AbyssFactorEffect.CreateEffect and then SkillEffectCreatorForCliant.CreateEffect. Every non-null
 * result is appended. A slot can therefore add zero, one or two entries. The list follows slot
 * order 1 to 8, and within a slot the first factory's entry comes first.
 */
using System.Collections.Generic;
using Geo.Server.MasterData;
/// <summary>
/// ファクター強化のマスターデータ
/// </summary>
public class AbyssFactorLevelMaster
{
	public int FactorID { get; private set; }
	/// <summary>
	/// Stored as a byte, so a level can only be 0 to 255.
	/// </summary>
	public byte CurrentLv { get; private set; }
	public int RecipeID { get; private set; }
	public int FlavorTextID { get; private set; }
	public int MotionTimelineID { get; private set; }
	public int ConditionID { get; private set; }
	public int EffectID1 { get; private set; }
	public int EffectValue1 { get; private set; }
	/// <summary>
	/// The EffectValueText columns have public setters, so unlike the other columns they can be
	/// overwritten after construction; the constructor only supplies their starting value.
	/// </summary>
	public int EffectValueText1 { get; set; }
	public int EffectID2 { get; private set; }
	public int EffectValue2 { get; private set; }
	public int EffectValueText2 { get; set; }
	public int EffectID3 { get; private set; }
	public int EffectValue3 { get; private set; }
	public int EffectValueText3 { get; set; }
	public int EffectID4 { get; private set; }
	public int EffectValue4 { get; private set; }
	public int EffectValueText4 { get; set; }
	public int EffectID5 { get; private set; }
	public int EffectValue5 { get; private set; }
	public int EffectValueText5 { get; set; }
	public int EffectID6 { get; private set; }
	public int EffectValue6 { get; private set; }
	public int EffectValueText6 { get; set; }
	public int EffectID7 { get; private set; }
	public int EffectValue7 { get; private set; }
	public int EffectValueText7 { get; set; }
	public int EffectID8 { get; private set; }
	public int EffectValue8 { get; private set; }
	public int EffectValueText8 { get; set; }
	/// <summary>
	/// Set only by the constructor; it can hold up to sixteen entries, since each of the eight
	/// slots may contribute two.
	/// </summary>
	public IEnumerable<AbyssFactorEffect> listEffect { get; private set; }

	// 無効な効果ID
	public const int INVALID_EFFECT_ID = 0;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbyssFactorLevelMaster(Geo.MasterData.AbyssFactorLevelData _load_data)
	{
		// A null row returns before the list is built, so listEffect stays null rather than empty,
		// and enumerating it would throw.
		if (_load_data == null) return;

		this.FactorID = _load_data.FactorID;
		this.CurrentLv = _load_data.CurrentLv;
		this.RecipeID = _load_data.RecipeID;
		this.FlavorTextID = _load_data.FlavorTextID;
		this.MotionTimelineID = _load_data.MotionTimelineID;
		this.ConditionID = _load_data.ConditionID;
		this.EffectID1 = _load_data.EffectID1;
		this.EffectValue1 = _load_data.EffectValue1;
		this.EffectValueText1 = _load_data.EffectValueText1;
		this.EffectID2 = _load_data.EffectID2;
		this.EffectValue2 = _load_data.EffectValue2;
		this.EffectValueText2 = _load_data.EffectValueText2;
		this.EffectID3 = _load_data.EffectID3;
		this.EffectValue3 = _load_data.EffectValue3;
		this.EffectValueText3 = _load_data.EffectValueText3;
		this.EffectID4 = _load_data.EffectID4;
		this.EffectValue4 = _load_data.EffectValue4;
		this.EffectValueText4 = _load_data.EffectValueText4;
		this.EffectID5 = _load_data.EffectID5;
		this.EffectValue5 = _load_data.EffectValue5;
		this.EffectValueText5 = _load_data.EffectValueText5;
		this.EffectID6 = _load_data.EffectID6;
		this.EffectValue6 = _load_data.EffectValue6;
		this.EffectValueText6 = _load_data.EffectValueText6;
		this.EffectID7 = _load_data.EffectID7;
		this.EffectValue7 = _load_data.EffectValue7;
		this.EffectValueText7 = _load_data.EffectValueText7;
		this.EffectID8 = _load_data.EffectID8;
		this.EffectValue8 = _load_data.EffectValue8;
		this.EffectValueText8 = _load_data.EffectValueText8;

        // Example: EffectID1 = 5, EffectID2 = 0 and EffectID3 = 7, with both factories returning
        // objects, gives four entries in this order: slot 1 from each factory, then slot 3 from
        // each; slot 2 calls neither factory.
        List<AbyssFactorEffect> effectList = new List<AbyssFactorEffect>();
		// INVALID_EFFECT_ID (0) marks an unused slot; its value column is ignored.
		if (this.EffectID1 != INVALID_EFFECT_ID)
		{
			// The cast does no range check, so an ID with no matching enum member is still passed
			// on; whether it yields an effect is up to the factory, and a null result is dropped.
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID1, this.EffectValue1);
            if (_template != null)
			{
				effectList.Add(_template);
			}

            // The second factory receives the same ID and value whatever the first returned, so a
            // slot both factories recognise appears twice.
            AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID1, this.EffectValue1);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID2 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID2, this.EffectValue2);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID2, this.EffectValue2);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID3 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID3, this.EffectValue3);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID3, this.EffectValue3);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID4 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID4, this.EffectValue4);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID4, this.EffectValue4);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID5 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID5, this.EffectValue5);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID5, this.EffectValue5);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID6 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID6, this.EffectValue6);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID6, this.EffectValue6);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID7 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID7, this.EffectValue7);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID7, this.EffectValue7);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}
		if (this.EffectID8 != INVALID_EFFECT_ID)
		{
			AbyssFactorEffect _template = AbyssFactorEffect.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID8, this.EffectValue8);
			if (_template != null)
			{
				effectList.Add(_template);
			}

			AbyssFactorEffect _client_template = SkillEffectCreatorForCliant.CreateEffect((AbyssFactorEffect.EffectType)this.EffectID8, this.EffectValue8);
			if (_client_template != null)
			{
				effectList.Add(_client_template);
			}
		}

		// The List itself is stored behind the IEnumerable type, with no copy made; it is built
		// once per constructor call.
		this.listEffect = effectList;
	}
}
