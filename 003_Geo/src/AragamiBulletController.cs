/*
 * Keeps the player's held aragami bullets as an ordered list of per-ID containers, and the front
 * entry is the equipped bullet that every read-only property reports. Packets enter through
 * SetAragamiBullet, which clears the list, moves one entry to the front, or rebuilds the list in
 * packet order. Use spends one round from the front entry, drops that entry once it is empty and
 * records its ID in shotAragamiBulletID. Field init, handled packets and a successful Use then
 * call refresh_skill_panel, which toggles the battle skill panel's sub-bullet slot from hasBullet.
 */
using System.Collections.Generic;

using Geo.Common.Packet;

public class AragamiBulletController
{
    // 表示できるコンテナの最大数
    private const int MAX_CONTAINER = 6;

	/// <summary>
	/// アラガミ弾コンテナ.
	/// </summary>
	private class AragamiBulletContainer
	{
		/// <summary>
		/// アラガミ弾IDを返します.
		/// </summary>
		public readonly int AragamiBulletId;
		/// <summary>
		/// アラガミ弾の所持数を返します.
		/// </summary>
		public int Amount { get; private set; }
        /// <summary>
		/// アラガミ弾マスターデータを返します.
		/// </summary>
		private AragamiBulletMaster master_data;


		/// <summary>
		/// アラガミ弾のコンストラクタ.
		/// </summary>
		/// <param name="_aragami_bullet_id">アラガミ弾ID.</param>
		public AragamiBulletContainer(int _aragami_bullet_id)
		{
			this.AragamiBulletId = _aragami_bullet_id;
			this.Amount = 0;
            // The lookup result may be null, and bulletType and elementType then report NONE
            // instead of converting the record's icon IDs.
            this.master_data = MasterDataManager.aragamiBulletData.GetData(_aragami_bullet_id);
		}
		/// <summary>
		/// アラガミ弾を持っているかを取得します.
		/// </summary>
		/// <value><c>true</c> if アラガミ弾を持ってる; otherwise, <c>false</c>.</value>
		public bool hasBullet { get { return this.Amount > 0; } }
		/// <summary>
		/// アラガミ弾の種類を取得します.
		/// </summary>
		public UIBtlSpritesManager.BulletType bulletType
        { 
            get 
            {
                return (this.master_data==null) ? 
                    UIBtlSpritesManager.BulletType.NONE : 
                    BulletEnumsDefinitions.ConvertToAragamiBulletTypeUI(this.master_data.IconSizeId);
            }
        }
		/// <summary>
		/// アラガミ弾属性の種類を取得します
		/// </summary>
		public UIBtlSpritesManager.ElementType elementType
        { 
            get 
            {
                return (this.master_data==null) ? 
                    UIBtlSpritesManager.ElementType.NONE : 
                    BulletEnumsDefinitions.ConvertToBulletElementUI(this.master_data.IconColorId);
            }
        }

		/// <summary>
		/// アラガミ弾を使用します.
		/// </summary>
		public bool Use()
		{
            // Decrements first, then reports whether any remain: a count of 1 becomes 0 and false
            // is returned, which tells the controller to drop this container.
            --this.Amount;
            return this.hasBullet;
		}

        /// <summary>
        /// １つの弾を設定します.
        /// </summary>
        /// <param name="_amount">所持数.</param>
        public void SetAmount(int _amount)
        {
            // Overwrites the count rather than adding to it, so packet amounts are treated as new
            // totals.
            this.Amount = _amount;
        }
	}


	/// <summary>
	/// アラガミ弾コンテナリスト.
	/// </summary>
	private List<AragamiBulletContainer> bullet_containers = new List<AragamiBulletContainer>();


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AragamiBulletController()
    {
    }


    /// <summary>
    /// アラガミ弾を持っているかを返します.
    /// </summary>
    public bool hasBullet{ get{ return this.bullet_containers.Count >0; } }

    /// <summary>
    /// 装備しているアラガミバレットのIDを返します.
    /// </summary>
    public int reserveAragamiBulletID
    { 
        get 
        { 
            // 0 doubles as the empty value, so an empty list reads as ID 0.
            return ((this.hasBullet) ? this.bullet_containers[0].AragamiBulletId : 0);
        }
    }

    /// <summary>
    /// 使ったアラガミ弾のIDを保存(リロード時にIDを返すのに使用)
    /// </summary>
    public int shotAragamiBulletID { get;private set; }

    /// <summary>
    /// アラガミ弾の種類を返します.
    /// </summary>
    public UIBtlSpritesManager.BulletType bulletType
    { 
        get 
        {
            return this.hasBullet ? this.bullet_containers[0].bulletType : UIBtlSpritesManager.BulletType.NONE;
        }
    }

    /// <summary>
    /// アラガミ弾の属性を返します.
    /// </summary>
    public UIBtlSpritesManager.ElementType elemtntType
    { 
        get 
        {
            return this.hasBullet ? this.bullet_containers[0].elementType : UIBtlSpritesManager.ElementType.NONE;
        }
    }

    /// <summary>
    /// アラガミ弾の弾数を返します.
    /// </summary>
    public int Amount
    { 
        get 
        {
            return this.hasBullet ? this.bullet_containers[0].Amount : 0;
        }
    }


    /// <summary>
    /// フィールド初期化時の処理を行います.
    /// </summary>
    public void InitField3D()
    {
        // アラガミ弾を初期化する
        this.initialize_bullet_container();
        // スキル欄を更新する
        this.refresh_skill_panel();
    }
    /// <summary>
    /// アラガミ弾のコンテナ初期化処理.
    /// </summary>
	public void initialize_bullet_container()
	{
		this.bullet_containers.Clear();
        // Because this reset is shared, a ReserveClear or Clean packet also forgets the last fired
        // ID.
        this.shotAragamiBulletID = 0;
	}


    /// <summary>
    /// 弾データをセットします.
    /// </summary>
    /// <param name="_packet">パケット.</param>
    public void SetAragamiBullet(AragamiBulletGetEvent _packet)
    {
        // A null packet is handled as a full reset plus panel refresh rather than as an error.
        if (_packet == null)
        {
            this.initialize_bullet_container();
            this.refresh_skill_panel();
            return;
        }
        
        switch (_packet.Type)
        {
        case AragamiBulletGetEvent.NotificationType.ReserveClear:
            // 削除
            this.initialize_bullet_container();
            break;
        
        case AragamiBulletGetEvent.NotificationType.AddOne:
            // 追加
            AragamiBulletGetEvent.AragamiBulletPair one = _packet.GetOneAragamiBullet();
            // AddOne promotes that ID to the equipped slot, with the packet's amount as its new
            // count.
            this.set_aragami_bullet_one(one.AragamiBulletId, one.Amount);
            break;
        
        case AragamiBulletGetEvent.NotificationType.Clean:
            // 全更新
            AragamiBulletGetEvent.AragamiBulletPair[] reserve = _packet.GetAllAragamiBullet();
            // Clean replaces the whole list, and the first pair in the array becomes equipped.
            this.set_aragami_bullet_all(reserve);
            break;

        // Unknown notification types return before refresh_skill_panel, leaving both the list and
        // the panel untouched.
        default:
            return;
        }

        this.refresh_skill_panel();
    }
    /// <summary>
    /// 個別の弾を設定します.
    /// </summary>
    /// <param name="_aragami_bullet_id">アラガミ弾ID.</param>
    /// <param name="_amount">アラガミ弾数.</param>
    private void set_aragami_bullet_one(int _aragami_bullet_id, int _amount)
    {
        // Searching by ID lets a repeat notification update the existing container instead of
        // adding a second one.
        var bullet = this.bullet_containers.Find((_bullet)=> 
        {
            return _bullet.AragamiBulletId == _aragami_bullet_id;
        });

        // 登録されてなければ新規追加
        if (bullet == null) 
        {
            // 新規登録
            bullet = new AragamiBulletContainer(_aragami_bullet_id);
        }
        else
        {
            // 一度リストから削除
            this.bullet_containers.Remove(bullet);
        }

        // Example: with [A, B] held, AddOne for B with 3 removes B, sets 3 and reinserts it first,
        // giving [B(3), A]; a new ID C instead gives [C, A, B].
        bullet.SetAmount(_amount);

        // リストの先頭に挿入
        this.bullet_containers.Insert(0, bullet);
    }
    /// <summary>
    /// 全アラガミ弾を設定します.
    /// </summary>
    /// <param name="_aragami_bullets">アラガミ弾リスト.</param>
    private void set_aragami_bullet_all(AragamiBulletGetEvent.AragamiBulletPair[] _aragami_bullets)
    {
        // 一旦全弾圏外にします
        this.initialize_bullet_container();

        // 指定なし
        if (_aragami_bullets==null || _aragami_bullets.Length<=0)
        {
            return;
        }

        // Appending keeps packet order, so pair 0 lands at index 0 and is equipped; each pair gets
        // a new container, so a repeated ID in the array yields two entries.
        for (int i=0; i!=_aragami_bullets.Length; ++i)
        {
            AragamiBulletGetEvent.AragamiBulletPair pack = _aragami_bullets[i];

            // 新規登録
            AragamiBulletContainer bullet = new AragamiBulletContainer(pack.AragamiBulletId);
            bullet.SetAmount(pack.Amount);

            this.bullet_containers.Add(bullet);
        }
    }






    /// <summary>
    /// (銃が)弾を消費します.
    /// </summary>
    public bool Use()
    {
        // UIに表示してない弾も使用する
        if (!this.hasBullet)
        {
            return false;
        }
        // Only the front container is spent, even if other containers hold rounds.
        AragamiBulletContainer bullet = this.bullet_containers[0];

        bool    result = bullet.Use();

        // When the front entry's last round is used, that entry is removed and the next one
        // becomes equipped, e.g. [A(1), B(5)] becomes [B(5)]. The fired ID is still recorded
        // afterwards, so a reload can name the bullet that was just used up.
        if (!result)
        {
            // 使い切ったので削除
            this.bullet_containers.Remove(bullet);
        }

        // 使った弾IDを保存しておく
        this.shotAragamiBulletID = bullet.AragamiBulletId;

        this.refresh_skill_panel();
        // Returns true whenever a round was spent, including the round that emptied the entry.
        return true;
    }
    /// <summary>
    /// 銃のパラメータを返します.
    /// </summary>
    public GunParam GetGunParam()
    {
        // The values come from the controller held by GameManager, through its bulletType, Amount
        // and elemtntType properties.
        return new GunParam()
        {
            Bullet = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.bulletType,
            Num = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.Amount,
            Element = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.elemtntType
        };
    }
    /// <summary>
    /// パス用パラメータを返します.
    /// </summary>
    public GunParam GetPassParam()
    {
        // Same as GetGunParam, except the bullet type is fixed to ARGM_PASS.
        return new GunParam()
        {
            //デフォルトでTEXT_MAXなので変更
            Bullet = UIBtlSpritesManager.BulletType.ARGM_PASS,
            Num = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.Amount,
            Element = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.elemtntType
        };
    }

    /// <summary>
    /// スキル欄を更新します
    /// </summary>
    private void refresh_skill_panel()
    {
        // The panel is only touched when a FieldManager exists and reports a battle field;
        // anywhere else, list changes happen without a UI update.
        if (!SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance)
        {
            return;
        }
        if (!SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsBattleField())
        {
            return;
        }
        
        // This is the list-level flag, which is true while any container is held.
        SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SwitchSkillPanelSubBullet(this.hasBullet);
    }
}
