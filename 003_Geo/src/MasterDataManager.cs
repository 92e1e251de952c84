/*
 * Gathers the game's master-data managers in one singleton and sends all their loading through one
 * MasterDataLoaderHolder. Most managers are static readonly fields, so other code reaches them as
 * MasterDataManager.xxx without going through the instance. The rest are separate singletons whose
 * instances are registered here. The constructor adds each loader to the holder, and every public
 * member only forwards to that holder, which covers two phases: startup and game start.
 * PATH_MASTER_ROOT is the folder prefix that each manager joins with its own table base name to
 * build its load path.
 */
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// Implements IMasterDataLoader itself, with the same Request, IsLoadEnd and Attach members as the
/// managers it holds, so callers can drive the whole set as they would drive a single loader.
/// </summary>
public class MasterDataManager :
    Singleton<MasterDataManager>,
    IMasterDataLoader
{
    //起動時に読み込むマスターデータのパス
    public const string PATH_MASTER_ROOT = "Data/MasterData/";

    //ゲーム開始時に読み込むマスターデータを纏めた奴
    private MasterDataLoaderHolder master_data_loader_holder = new MasterDataLoaderHolder();

    ///<summary>敵怒りデータ格納クラス</summary>
    public static readonly EnemyAngerDataManager enemyAngerData = new EnemyAngerDataManager();
    ///<summary>ワールドマップデータ格納クラス</summary>
    public static readonly WorldMapDataManager worldmapData = new WorldMapDataManager();
    ///<summary>エリアマップデータ格納クラス</summary>
    public static readonly AreaMapDataManager areamapData = new AreaMapDataManager();
    ///<summary>エネミーグループ格納クラス</summary>
    public static readonly EnemyGroupDataManager enemyGroupData = new EnemyGroupDataManager();
    ///<summary>エネミーポップデータ格納クラス</summary>
    public static readonly EnemyPopDataManager enemyPopData = new EnemyPopDataManager();
    ///<summary>効果音データ格納クラス</summary>
    public static readonly SEDataManager seData = new SEDataManager();
    ///<summary>BGMデータ格納クラス</summary>
    public static readonly BGMDataManager bgmData = new BGMDataManager();
    ///<summary>行動音声データ一覧</summary>
    public static readonly ActionVoiceDataManager actionVoiceData = new ActionVoiceDataManager();
    ///<summary>状態異常データ一括保管クラス</summary>
    public static readonly ActiveBuffDataManager activeBuffData = new ActiveBuffDataManager();
    ///<summary>アクティブ部位破壊情報管理クラス</summary>
    public static readonly EnemyPartBreakDataManager enemyPartBreakData = new EnemyPartBreakDataManager();
    ///<summary>効果範囲データ格納クラス</summary>
    public static readonly AreaOfEffectDataManager areaOfEffectData = new AreaOfEffectDataManager();
    ///<summary>カメラ揺れマスターデータ</summary>
    public static readonly CameraShakeDataManager cameraShakeData = new CameraShakeDataManager();
    ///<summary>攻撃パラメータ格納クラス</summary>
    public static readonly AttackParameterDataManager attackParamData = new AttackParameterDataManager();
    ///<summary>状態異常による表現データ格納クラス</summary>
    public static readonly EnemyBuffEffectDataManager enemyBuffEffectData = new EnemyBuffEffectDataManager();
    ///<summary>対象及びステージ範囲データ格納クラス</summary>
    public static readonly EnemyBulletTargetDataManager enemyBulletData = new EnemyBulletTargetDataManager();
    ///<summary>エネミーデータ格納クラス</summary>
    public static readonly EnemyDataManager enemyData = new EnemyDataManager();
    ///<summary>プロジェクタイルデータ格納クラス</summary>
    public static readonly ProjectileDataManager projectileData = new ProjectileDataManager();
    ///<summary>キャラデータ格納クラス</summary>
    public static readonly AvatarLooksModelDataManager looksModelData = new AvatarLooksModelDataManager();
    ///<summary>ヒント文言マスター</summary>
    public static readonly TipsDataManager tipsDataManager = new TipsDataManager();
    ///<summary>部位破壊要素ツリー格納クラス</summary>
    public static readonly FactorTreeDataManager factorTreeData = new FactorTreeDataManager();
    ///<summary>地面表現格納クラス</summary>
    public static readonly GroundEffectDataManager groundEffectData = new GroundEffectDataManager();
    ///<summary>地面SE格納クラス</summary>
    public static readonly GroundSeDataManager groundSeData = new GroundSeDataManager();
    ///<summary>発生型音声格納クラス</summary>
    public static readonly RandomVoiceDataManager randomVoiceData = new RandomVoiceDataManager();
    ///<summary>敵のショットデータ格納クラス</summary>
    public static readonly EnemyShotDataManager enemyShotData = new EnemyShotDataManager();
    ///<summary>派生元ダメージ情報</summary>
    public static readonly PlayerReceivingBodyDataManager playerReceivingBodyData = new PlayerReceivingBodyDataManager();
    ///<summary>プレイヤー行動データ</summary>
    public static readonly PlayerActionDataManager playerActionData = new PlayerActionDataManager();
    ///<summary>プロジェクタイル編集格納クラス</summary>
    public static readonly ProjectileEditDataManager editProjectileData = new ProjectileEditDataManager();
    ///<summary>アラガミの弾データ格納クラス</summary>
    public static readonly AragamiBulletDataManager aragamiBulletData = new AragamiBulletDataManager();
    ///<summary>キャラメイクマスターデータ</summary>
    public static readonly CharaCreateDataManager charaCreateDataManager = new CharaCreateDataManager();
    ///<summary>兵装作成マスターデータ管理</summary>
    public static readonly ArmsCraftMasterManager armsCraftMasterManager = new ArmsCraftMasterManager();
    ///<summary>見た目設定変更データ管理</summary>
    public static readonly ApcSettingDataManager apcSettingDataManager = new ApcSettingDataManager();
    ///<summary>兵装分解データ管理</summary>
    public static readonly ArmsDismantleMasterManager armsDismantleMasterManager = new ArmsDismantleMasterManager();
    ///<summary>受注情報格納クラス</summary>
    public static readonly OrderDataManager orderDataManager = new OrderDataManager();
    ///<summary>属性強化マスターデータ管理</summary>
    public static readonly ArmsAttributeEnhanceMasterManager armsEnhanceMaster = new ArmsAttributeEnhanceMasterManager();
    ///<summary>属性強化素材マスターデータ管理</summary>
    public static readonly ArmsAttributeEnhanceMaterialMasterManager armsEnhanceMaterialMaster = new ArmsAttributeEnhanceMaterialMasterManager();
    ///<summary>兵装スキルマスターデータ管理</summary>
    public static readonly ArmsSkillMasterManager armsSkillMasterManager = new ArmsSkillMasterManager();
    ///<summary>NGワードマスター</summary>
    public static readonly NGWordMasterManager ngWordMasterManager = new NGWordMasterManager();
    ///<summary>OKワードマスター</summary>
    public static readonly OKWordMasterManager okWordMasterManager = new OKWordMasterManager();
    ///<summary>糧通貨交換マスターデータ管理</summary>
    public static readonly ItemProductMasterManager itemProductManager = new ItemProductMasterManager();
    ///<summary>ログインボーナスマスター</summary>
    public static readonly LoginBonusDataManager loginBonusDataManager = new LoginBonusDataManager();
    ///<summary>受注報酬データ格納クラス</summary>
    public static readonly OrderRewardDataManager orderRewardDataManager = new OrderRewardDataManager();
    ///<summary>神機スキル装着抽選テーブルマスター</summary>
    public static readonly AvatarSkillInstallLotTableDataManager avatarSkillInstallLotTableDataManager = new AvatarSkillInstallLotTableDataManager();
    ///<summary>神機スキル装着レシピマスター</summary>
    public static readonly AvatarSkillInstallRecipeDataManager avatarSkillInstallRecipeDataManager = new AvatarSkillInstallRecipeDataManager();
    ///<summary>汎用設定マスター</summary>
    public static readonly CommonSettingMasterManager commonSettingMasterManager = new CommonSettingMasterManager();

    /// <summary>
    /// Runs once, when the singleton instance is built. The static manager fields are already set
    /// by then, because static initializers finish before an instance constructor can use them. A
    /// manager that is not added here is not started by this class's Request methods;
    /// NavigationMessageDataManager and NpcDataManager, for example, have no Add call below.
    /// </summary>
    public MasterDataManager()
    {
        //ゲーム開始時の読み込みを纏めましょう

        //読み込むマスターデータを順次追加して↓

        //ゲーム開始時の読み込み
        master_data_loader_holder.Add(seData);
        master_data_loader_holder.Add(bgmData);
        // For these managers the object registered is whatever Create() on the singleton instance
        // returns, not a static field of this class.
        master_data_loader_holder.Add(Singleton<TextDataManager>.Instance.Create());
        master_data_loader_holder.Add(Singleton<PlayerColorDataManager>.Instance.Create());
        master_data_loader_holder.Add(Singleton<FieldDataManager>.Instance.Create());
        master_data_loader_holder.Add(Singleton<MissionDataManager>.Instance.Create());
        master_data_loader_holder.Add(Singleton<EmotionDataManager>.Instance.Create());
        // The static fields below are registered as the same objects that other code reads through
        // MasterDataManager, so once loaded, their data is visible through those fields.
        master_data_loader_holder.Add(projectileData);              //プロジェクタイル情報管理クラス
        master_data_loader_holder.Add(editProjectileData);              //プロジェクタイル編集情報管理クラス
        master_data_loader_holder.Add(enemyShotData);               //敵のショットデータ管理クラス
        master_data_loader_holder.Add(aragamiBulletData);               //アラガミの弾データ管理クラス
        master_data_loader_holder.Add(Singleton<ItemMasterDataManager>.Instance.Create());
        master_data_loader_holder.Add(Singleton<SkillDataManager>.Instance.Create());
        master_data_loader_holder.Add(enemyAngerData);              //敵怒りマスター
        master_data_loader_holder.Add(worldmapData);                // ワールドマップのデータ管理クラス.
        master_data_loader_holder.Add(areamapData);                 // ワールドマップのエリアのマスターデータ.
        master_data_loader_holder.Add(enemyGroupData);              //敵マスター
        master_data_loader_holder.Add(enemyPopData);                //敵マスター
        master_data_loader_holder.Add(actionVoiceData);             //行動音声データ
        master_data_loader_holder.Add(activeBuffData);              //状態異常データ
        master_data_loader_holder.Add(enemyPartBreakData);          //部位破壊情報管理クラス
        master_data_loader_holder.Add(areaOfEffectData);            //効果範囲マスタークラス
        master_data_loader_holder.Add(cameraShakeData);             //カメラ揺れデータ
        master_data_loader_holder.Add(attackParamData);             //攻撃パラメータ管理クラス
        master_data_loader_holder.Add(enemyBuffEffectData);         //状態異常による表現データ格納クラス
        master_data_loader_holder.Add( enemyBulletData );			//対象及びステージ範囲データ格納クラス
        master_data_loader_holder.Add( enemyData );                 //敵データ格納クラス
        master_data_loader_holder.Add(looksModelData);				//キャラデータ格納クラス
        // These two are registered as the singleton instances themselves, without a Create() call.
        master_data_loader_holder.Add(Singleton<PlayerMotionDataManager>.Instance );//プレイヤーモーション情報管理クラス
        master_data_loader_holder.Add(Singleton<PlayerBasicActionDataManager>.Instance );
        master_data_loader_holder.Add(tipsDataManager);             //ヒント文言マスター
        master_data_loader_holder.Add(factorTreeData);              //部位破壊要素ツリー格納クラス
        master_data_loader_holder.Add(groundEffectData);            //地面表現格納クラス
        master_data_loader_holder.Add(groundSeData);                //地面SE格納クラス
        master_data_loader_holder.Add(randomVoiceData);             //発生型音声格納クラス
        master_data_loader_holder.Add(playerReceivingBodyData);     //派生元マスターデータ
        master_data_loader_holder.Add(playerActionData);            //派生元マスターデータ
        // Character-creation and weapon-related managers from here to the end are still part of
        // the one game-start set, with no separate phase of their own.
        master_data_loader_holder.Add(charaCreateDataManager);      //キャラメイクマスターデータ
        master_data_loader_holder.Add(armsCraftMasterManager);      //兵装作成マスターデータ管理
        master_data_loader_holder.Add(apcSettingDataManager);       //見た目設定変更データ管理
        master_data_loader_holder.Add(armsDismantleMasterManager);  //兵装分解データ管理
        master_data_loader_holder.Add(orderDataManager);			//受注情報格納クラス
        master_data_loader_holder.Add(armsEnhanceMaster);           //属性強化マスターデータ管理
        master_data_loader_holder.Add(armsEnhanceMaterialMaster);   //属性強化素材マスターデータ管理
        master_data_loader_holder.Add(armsSkillMasterManager);      //兵装スキルマスターデータ管理
        master_data_loader_holder.Add(ngWordMasterManager);         //NGワードマスター
        master_data_loader_holder.Add(okWordMasterManager);         //OKワードマスター
        master_data_loader_holder.Add(itemProductManager);          //糧通貨交換マスターデータ管理
        master_data_loader_holder.Add(loginBonusDataManager);       //ログインボーナスマスター
        master_data_loader_holder.Add(orderRewardDataManager);      //受注報酬データ格納クラス
        master_data_loader_holder.Add(avatarSkillInstallLotTableDataManager);      //神機スキル装着抽選テーブルマスター
        master_data_loader_holder.Add(avatarSkillInstallRecipeDataManager);        //神機スキル装着レシピマスター
        // Last registration; a new manager goes after this line, and until it is added here it is
        // not part of the progress or completion values reported below.
        master_data_loader_holder.Add(commonSettingMasterManager);  //汎用設定マスター
    }

    //ゲーム開始時のロード進捗
    public float GetLoadProgressOnGameStart() { return master_data_loader_holder.LoadProgressOnGameStart; }

    /// <summary>
    /// Reports the holder's view of whether the startup phase has finished; this class adds no
    /// check of its own.
    /// </summary>
    public bool IsLoadEndOnStartup
    {
        // MasterDataManagerBase subclasses with a null system data path report true here without
        // loading anything.
        get { return master_data_loader_holder.IsLoadEndOnStartup; }
    }
    /// <summary>
    /// Reports the holder's view of whether the game-start phase has finished.
    /// </summary>
    public bool IsLoadEndOnGameStart
    {
        // Managers such as MissionDataManager and NGWordMasterManager report their own loader's
        // IsLoadEnd for this phase.
        get { return master_data_loader_holder.IsLoadEndOnGameStart; }
    }

    /// <summary>
    /// Starts the startup phase through the holder. Registered managers whose RequestLoadOnStartup
    /// is empty, or MasterDataManagerBase subclasses without a system path, start no load at all.
    /// </summary>
    public void RequestLoadOnStartup()
    {
        master_data_loader_holder.RequestLoadOnStartup();
    }
    /// <summary>
    /// Starts the game-start phase. Several registered managers clear or release their tables
    /// inside their own RequestLoadOnGameStart before loading, so calling this again replaces game
    /// data instead of adding to it.
    /// </summary>
    public void RequestLoadOnGameStart()
    {
        master_data_loader_holder.RequestLoadOnGameStart();
    }

    /// <summary>
    /// Forwards the startup attach step. The managers shown in this document have empty
    /// AttachOnStartup bodies, so whatever happens here comes from the holder or other loaders.
    /// </summary>
    public void AttachOnStartup()
    {
        master_data_loader_holder.AttachOnStartup();
    }
    /// <summary>
    /// Forwards the game-start attach step. As with AttachOnStartup, the managers shown here do
    /// nothing in theirs.
    /// </summary>
    public void AttachOnGameStart()
    {
        master_data_loader_holder.AttachOnGameStart();
    }
}
