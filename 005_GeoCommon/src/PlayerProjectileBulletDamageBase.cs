/*
 * Computes one attribute's bullet damage. It multiplies the projectile master's power for that
 * attribute, the gun's percentage for it, the gun attack power percentage and the target's
 * resistance factor. Subclasses supply only the two lookups and a resistance id. If any of the
 * first three factors is zero or below, the method returns 0 at once.
 */
using System;

namespace Geo.Common
{
	/// <summary>
	/// 弾の射撃用ダメージ情報
	/// </summary>
	public abstract class PlayerProjectileBulletDamageBase : IPlayerProjectileBulletDamage
	{
    	#region 射撃攻撃記述エリア

		/// <summary>
		/// 指定する耐性の種族指定
		/// </summary>
		private readonly EnemyResistanceId ResistanceId;

		#endregion

		public PlayerProjectileBulletDamageBase(EnemyResistanceId resistanceId)
		{
			ResistanceId = resistanceId;
		}

		/// <summary>
		/// ダメージ情報から自身のダメージ計算結果を取得
		/// </summary>
		/// <param name="_attaker"></param>
		/// <param name="_target"></param>
		/// <returns></returns>
		public float Calculate(IAttakerPlayerData _attaker, ITargetEnemyData _target, MasterData.IPlayerProjectileDataMaster _master)
		{

            int const_element;
			// 弾マスタの属性値から算出
			const_element = get_projectile_attribute(_master);
			
			// 要素攻撃力が０以下
			if ( !(const_element > 0) )
			{
				// Checked first, so an attribute the bullet does not carry skips every status and
				// resistance lookup.
				return 0f;
			}

            float const_element_rate;
			// プレイヤのステータスから銃依存の元属性の影響率を取得
            const_element_rate = get_gun_attribute_rate(_attaker.Status.Secondary.Gun) * 0.01f;

			// 100%解釈なので要素攻撃力が０以下
			if ( const_element_rate <= 0f )
			{
				// A gun value of 150 becomes 1.5, and a value of 0 or below means the gun takes
				// nothing from this attribute.
				return 0f;
			}

			// Gun attack power is also a percentage. For example, power 40, gun rate 1.5, gun
			// attack 200 (2.0) and a resistance factor of 0.8 give 40 × 1.5 × 2.0 × 0.8 = 96.
			float const_gun_rate;
			// プレイヤのステータスから射撃攻撃力、係数を変換してかけて取得
			const_gun_rate = _attaker.Status.Secondary.GunsAttackPower.Sum * 0.01f;

			// 100%解釈なので射撃攻撃力が０以下
			if ( const_gun_rate <= 0f )
			{
				return 0f;
			}

			// 耐性
            int const_resistance = _target.GetResistance(ResistanceId);

			//　耐性の減算率
            EnemyDefenseAttributeDamageRate const_resistance_rate =
				new EnemyDefenseAttributeDamageRate(const_resistance);

			// 計算式の計算結果
			// 係数抜きの属性ボーナス*属性攻撃力*銃の攻撃力*耐性減算
			double const_attack_damage = const_element
				* const_element_rate	// 銃のどの要素の影響を受けるか、×100%解釈
				* const_gun_rate		// 射撃攻撃力係数
				* const_resistance_rate.Defense;	// 防御計算軽減率


			// 返却値は導出されたダメージの係数込み値
			return Convert.ToSingle(const_attack_damage);
		}
		
		/// <summary>
		/// 弾の攻撃パラメータから自身が扱う属性値を取り出し
		/// </summary>
		/// <param name="_master"></param>
		/// <returns></returns>
		protected abstract Int32 get_projectile_attribute(MasterData.IPlayerProjectileDataMaster _master);

		/// <summary>
		/// 銃の攻撃パラメータから影響を受けた率を取り出し
		/// </summary>
		/// <param name="_gun"></param>
		/// <returns></returns>
		protected abstract Int32 get_gun_attribute_rate(PlayerSecondaryStatus.GunAttackStatus _gun);
	}
}
