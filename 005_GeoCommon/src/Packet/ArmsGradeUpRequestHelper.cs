using System;
using System.Linq;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    /// <summary>
    /// A[Og[hpP[M쐬aps[I
    /// </summary>
    public class ArmsGradeUpRequestHelper
    {
        /// <summary>
        /// NGXg[upP[Mx[Xő쐬B
        /// </summary>
        private ArmsGradeUpReq packet = new ArmsGradeUpReq();

        /// <summary>
        /// sʓIƂڂĂoCĂȂAɑ΂Ďgp
		/// 蛻yꍇFvSB
        /// </summary>
        [Obsolete("設計段階でこのパラメータが必要なくなりました")]
        private List<Int64> cost_item = new List<Int64>();

        /// <summary>
        /// x[Xɐݒ肷X^ԍ̃Xg
        /// </summary>
        private List<byte> base_skills = new List<byte>();

		/// <summary>
        /// A[Og[hŒǉ̉Zг̔ReNVԍ̃Xg
        /// </summary>
		private List<byte> bonus_skills = new List<byte>();
		
		
        /// <summary>
        /// Rs[^Cvł̏B
        /// </summary>
        /// <param name="_base_item_unique_id">ƂȂUID</param>
        /// <param name="_recipe_id">s郌VsID</param>
        public ArmsGradeUpRequestHelper(
			Int64 _base_item_unique_id, 
			byte _recipe_id
		)
        {
            // The base item and recipe are fixed when the helper is created; only the skill slot
            // lists change afterwards.
            this.packet.BaseItemUniqueID = _base_item_unique_id;
            this.packet.RecipeID = _recipe_id;
        }

        /// <summary>
        /// ݂̂̒lŃpOۂA
        /// 񓯊ʐMs삯n
        /// </summary>
        /// <returns>A[Og[hpP[MpPbgf[^</returns>
        public ArmsGradeUpReq GetPacket()
        {
            // The arrays are rebuilt from the lists on every call, so slots added after an earlier
            // call show up in the next packet.
            this.packet.BaseArmsSkillSlots = this.base_skills.ToArray();
            this.packet.GradeUpBonusSkillSlots = this.bonus_skills.ToArray();
            // The same request instance is returned each time, so a caller holding an earlier
            // result sees its slot arrays replaced.
            return this.packet;
        }

        /// <summary>
        /// With݌vKvȂB
        /// sRXgɑΏۃAC`܂߂B
        /// </summary>
        /// <param name="_cost_item_uid">Ώۂ̃AC`UID</param>
        [Obsolete("設計段階でこのパラメータが必要なくなりました")]
        public void AddCost(Int64 _cost_item_uid)
        {
            // Duplicate IDs are ignored, so adding the same item twice still leaves one entry.
            if (this.cost_item.Contains(_cost_item_uid))
            {
				// dA̎dw<昦邩牽肵ȂBassert̕悩炫ȂӖ\\\\\\\\\\\\\\\\\\\\\\\
                return;
            }
            this.cost_item.Add(_cost_item_uid);
        }

        /// <summary>
        /// With݌vKvȂB
        /// s̃Rǉs֔偨PbgƌsƌȂB
        /// </summary>
        /// <param name="_costs">sɎgݔCID、łLg</param>
        [Obsolete("設計段階でこのパラメータが必要なくなりました")]
        public void AddCostRange(IEnumerable<Int64> _costs)
        {
            foreach (var act in _costs)
            {
                this.AddCost(act);
            }
        }

		/// <summary>
        /// CXPNV肷B
        /// </summary>
        /// <param name="_slot_index">x[X̃X^ԍ</param>
		public void AddBaseSkill(byte _slot_index)
		{
			// Duplicate slot indexes are ignored, and the order of first insertion is the order
			// used in the packet.
			if (this.base_skills.Contains(_slot_index))
			{
				return; // 旬
			}
			this.base_skills.Add(_slot_index);
		}

		/// <summary>
        /// s̃CXPNŐݒ肷。
        /// s֔偨PbgƌsƌȂB
        /// </summary>
        /// <param name="_base">ݒ肷x[XX^ԍΏۂ̃AC`UID</param>
		public void AddBaseSkillRange(IEnumerable<byte> _base)
		{
            foreach (var act in _base)
            {
                this.AddBaseSkill(act);
            }
		}

		/// <summary>
		/// ɒǉZзIԍ̖OXg̗vfԂ
		/// </summary>
		/// <param name="_slot_index">ɒǉZи</param>
		public void AddBonusSkill(byte _slot_index)
		{
			// As with base skills, each bonus slot appears once, in the order it was first added.
			if(this.bonus_skills.Contains(_slot_index))
			{
				return;
			}
			this.bonus_skills.Add(_slot_index);
		}

		/// <summary>
		/// s̃CXPNɒǉŐݒ肷B
		/// s֔偨PbgƌsƌȂB
		/// </summary>
		/// <param name="_bonus">ǉZзXNϊɕϊ̂ΏۂłL^蓖IAC`HqUID</param>
		public void AddBonusSkillRange(IEnumerable<byte> _bonus)
		{
			foreach(var act in _bonus)
			{
				this.AddBonusSkill(act);
			}
		}
	}// ArmsGradeUpRequestHelper
}// Geo.Common.Packet
