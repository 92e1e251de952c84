/*
 * Keeps one in-memory instance of each preference store, loads each from PlayerPrefs on first
 * request, and exposes typed getters and savers over them. A Load method creates and reads a store
 * only while its field is still null, so repeated loads do nothing and later getters serve the
 * cached values. Getters fall back to a fixed default when their store was never loaded, while
 * most Save methods use the field directly and so need the matching Load call first. Per-player
 * slot bindings live in a dictionary keyed by player id, which LoadPlayerData fills, DestroyData
 * empties and DeletePrefsForTakeoverBNID resets.
 */
using System;
using System.Collections.Generic;
using Geo.Common;

public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
{
    private GrecoPrefs greco_prefs = null;
    private OptionPrefs option_prefs = null;
    private PartyPrefs party_prefs = null;
    private OrderHistoryPrefs order_history_prefs = null;
    private AssetBundlePrefs asset_bundle_prefs = null;
    private TutorialPrefs tutorial_prefs = null;
    private VersionCheckPrefs version_check_prefs = null;
    private FirstStartPrefs first_start_prefs = null;
    private UserIdPrefs user_id_prefs = null;
    private UserOrbPrefs user_orb_prefs = null;
    private AgeVerificationPrefs age_verification_prefs = null;
    private GeoAuthPrefs geo_auth_prefs = null;
    private ReviewInducingPrefs review_inducing_prefs = null;
    private LoginBonusPrefs login_bonus_prefs = null;
    /// <summary>
    /// Holds one ForEachPlayer per player id; each owns that player's slot config store, whose
    /// PlayerPrefs key is built from the id.
    /// </summary>
    private Dictionary<int, ForEachPlayer> dic_player_data = new Dictionary<int, ForEachPlayer>();

    /// <summary>
    /// Loads every general store except the asset bundle one, which only LoadAssetBundleData
    /// creates. Calling it again reloads nothing already loaded, because each loader returns early
    /// once its field is set.
    /// </summary>
    public void LoadInitialData()
    {
        LoadGrecoData();
        LoadOptionData();
        LoadPartyData();
        LoadOrderHistoryData();
        LoadTutorialData();
        LoadVersionData();
        LoadFirstStartData();
        LoadUserIdData();
        LoadUserOrbData();
        LoadGeoAuthData();
        LoadAgeVerificationData();
        LoadReviewInducingData();
        LoadLoginBonusData();
    }

    /// <summary>
    /// Clears account-bound data: each loaded player's slot config key is deleted and then re-read,
    /// and then eight general stores are deleted and re-read the same way. Greco, version check,
    /// first start, geo auth, review inducing and asset bundle data are left as they are. The
    /// re-read refreshes each in-memory object from whatever that store's read does with a key that
    /// is now missing.
    /// </summary>
    public void DeletePrefsForTakeoverBNID()
    {
        var _targetDataList = create_delete_account_prefs_takeover_bnid();

        if ( dic_player_data != null)
        {
            var _enumerator = dic_player_data.GetEnumerator();

            while(_enumerator.MoveNext())
            {
                _enumerator.Current.Value.DeleteAllData();
                _enumerator.Current.Value.ReadAllData();
            }
        }

        // A store that was never loaded is still null in the array and is skipped.
        foreach(var _prefs in _targetDataList)
        {
            if ( _prefs != null)
            {
                _prefs.DeleteData();
                _prefs.ReadData();
            }
        }
    }

    /// <summary>
    /// Builds a fresh array from the current field values on each call, so it holds whichever
    /// stores are loaded at that moment.
    /// </summary>
    private PrefsBase[] create_delete_account_prefs_takeover_bnid()
    {
        return new PrefsBase[]{ tutorial_prefs, party_prefs, order_history_prefs, user_orb_prefs,
                                age_verification_prefs, user_id_prefs, login_bonus_prefs, option_prefs};
    }

    /// <summary>
    /// A duplicate id is ignored, so a player's slot config is read from PlayerPrefs only the first
    /// time; the ForEachPlayer constructor does the read.
    /// </summary>
    public void LoadPlayerData(int _player_id)
    {
        if(dic_player_data.ContainsKey(_player_id))
        {
            return;
        }

        dic_player_data.Add(_player_id, new ForEachPlayer(_player_id));
    }

    /// <summary>
    /// Every loader below follows this pattern: construct the store once, read the stored value
    /// into the new object, and leave an existing instance alone.
    /// </summary>
    public void LoadGrecoData()
    {
        if(greco_prefs != null)
        {
            return;
        }

        greco_prefs = new GrecoPrefs();

        greco_prefs.ReadData();
    }

    public void LoadOptionData()
    {
        if(option_prefs != null)
        {
            return;
        }
        option_prefs = new OptionPrefs();

        option_prefs.ReadData();
    }

    public void LoadPartyData()
    {
        if(party_prefs != null)
        {
            return;
        }
        party_prefs = new PartyPrefs();

        party_prefs.ReadData();
    }

    public void LoadOrderHistoryData()
    {
        if(order_history_prefs != null)
        {
            return;
        }
        order_history_prefs = new OrderHistoryPrefs();

        order_history_prefs.ReadData();
    }

    public void LoadAssetBundleData()
    {
        if(asset_bundle_prefs != null)
        {
            return;
        }
        asset_bundle_prefs = new AssetBundlePrefs();

        asset_bundle_prefs.ReadData();
    }

    public void LoadTutorialData()
    {
        //本来ならば_player_idを使用しなければならないが、チュートリアルはログイン前に遊ぶため-1(General)
        if (tutorial_prefs != null)
        {
            return;
        }
        tutorial_prefs = new TutorialPrefs();
        tutorial_prefs.ReadData();
    }

    public void LoadVersionData()
    {
        if(version_check_prefs != null)
        {
            return;
        }
        version_check_prefs = new VersionCheckPrefs();
        version_check_prefs.ReadData();
    }

    public void LoadFirstStartData()
    {
        if(first_start_prefs != null)
        {
            return;
        }
        first_start_prefs = new FirstStartPrefs();
        first_start_prefs.ReadData();
    }

    public void LoadUserIdData()
    {
        if (user_id_prefs != null)
        {
            return;
        }
        user_id_prefs = new UserIdPrefs();
        user_id_prefs.ReadData();
    }

    public void LoadUserOrbData()
    {
        if (user_orb_prefs != null)
        {
            return;
        }
        user_orb_prefs = new UserOrbPrefs();
        user_orb_prefs.ReadData();
    }

    public void LoadGeoAuthData()
    {
        if( geo_auth_prefs != null)
        {
            return;
        }

        geo_auth_prefs = new GeoAuthPrefs();

        geo_auth_prefs.ReadData();
    }

    public void LoadAgeVerificationData()
    {
        if (age_verification_prefs != null)
        {
            return;
        }
        age_verification_prefs = new AgeVerificationPrefs();
        age_verification_prefs.ReadData();
    }

    public void LoadReviewInducingData()
    {
        if( review_inducing_prefs != null)
        {
            return;
        }

        review_inducing_prefs = new ReviewInducingPrefs();

        review_inducing_prefs.ReadData();
    }

    public void LoadLoginBonusData()
    {
        if (login_bonus_prefs != null)
        {
            return;
        }

        login_bonus_prefs = new LoginBonusPrefs();

        login_bonus_prefs.ReadData();
    }

    //GrecoPrefs
    public string GetUtcFirstSyvalixLogo()
    {
        // Returns an empty string rather than null until LoadGrecoData has run.
        if (greco_prefs == null)
        {
            return String.Empty;
        }

        return greco_prefs.UtcFirstSyvalixLogo;
    }

    public void SaveUtcFirstSyvalixLogo(string _utc_first_syvalix_logo)
    {
        // Writes straight through to PlayerPrefs; greco_prefs must already be loaded or this
        // assignment throws a NullReferenceException.
        greco_prefs.UtcFirstSyvalixLogo = _utc_first_syvalix_logo;

        greco_prefs.WriteData();
    }

    //VersionCheckPrefsここから
    public float GetUserPolicyVersion()
    {
        // Returns 0.0f until LoadVersionData has run.
        if(version_check_prefs == null)
        {
            return 0.0f;
        }

        return version_check_prefs.UserPolicyVersion; 
    }

    public void SaveUserPolicyVersion(float _user_policy_version)
    {
        version_check_prefs.UserPolicyVersion = _user_policy_version;

        version_check_prefs.WriteData();
    }
    //VersionCheckPrefsここまで


    //FirstStartPrefsここから
	public bool IsFirstStart()
	{
		// An unloaded store counts as a first start, so callers see true before LoadFirstStartData
		// runs.
		if (first_start_prefs == null)
        {
            return true;
        }
        return first_start_prefs.IsFirstStart;
    }

    public void SaveFirstStart(bool _is_first_start)
    {
        first_start_prefs.IsFirstStart = _is_first_start;

        first_start_prefs.WriteData();
    }
    //FirstStartPrefsここまで


    //UserIdPrefsここから
	public string GetUserId()
	{
		// Returns null here, where the Greco and geo auth getters return an empty string for the
		// same unloaded case.
		if (user_id_prefs == null)
        {
            return null;
        }
        return user_id_prefs.UserId;

    }

    public int GetUserOrb()
    {
        // Returns 0 when the orb store is not loaded.
        if (user_orb_prefs == null)
        {
            return 0;
        }
        return user_orb_prefs.UserOrb;
    }

    public void SaveUserId(string _user_id)
    {
        // Both the user id and orb savers need their store loaded first; each one persists
        // immediately through WriteData.
        user_id_prefs.UserId = _user_id;

        user_id_prefs.WriteData();
    }

    public void SaveUserOrb(int _user_orb)
    {
        user_orb_prefs.UserOrb = _user_orb;

        user_orb_prefs.WriteData();
    }
    //UserIdPrefsここまで

    //ユーザーの年齢を取得
    public int GetUserAge()
    {
        // Returns -1 when the age store is not loaded.
        if (age_verification_prefs == null)
        {
            return -1;
        }

        // Starts from the difference in years and subtracts one if this year's birthday has not
        // arrived yet. With a year difference of 20, a birth month later than today's month, or
        // the same month with a later day, gives 19, while the birthday itself keeps 20.
        int _user_age = DateTime.Today.Year - age_verification_prefs.GetUserBirthday().Year;

        if (DateTime.Today.Month < age_verification_prefs.GetUserBirthday().Month
            || ((DateTime.Today.Month == age_verification_prefs.GetUserBirthday().Month) && DateTime.Today.Day < age_verification_prefs.GetUserBirthday().Day))
        {
            _user_age--;
        }

        return _user_age;
    }

    //年齢確認が完了しているならばユーザーの生年月日を返し完了していないならばDateTime.MaxValueを返す
    public DateTime GetUserBirthday()
    {
        if (age_verification_prefs == null)
        {
            // DateTime.MaxValue is returned here only when the store is unloaded; otherwise the
            // stored birthday comes straight from the store.
            return DateTime.MaxValue;
        }

        return age_verification_prefs.GetUserBirthday();
    }

    //生年月日を保存
    public void SaveUserBirthday(DateTime _user_birthday)
    {
        // Unlike the other savers, this creates the store if needed, so a birthday can be saved
        // before LoadAgeVerificationData. That new instance is not read from PlayerPrefs first,
        // and a later LoadAgeVerificationData then returns early because the field is already set.
        if(age_verification_prefs == null)
        {
            age_verification_prefs = new AgeVerificationPrefs();
        }
        age_verification_prefs.SetUserBirthday(_user_birthday);

        age_verification_prefs.WriteData();
    }

    //OptionPrefsここから
    public UiOptionSoundData GetOptionSoundData()
    {
        // All three option getters return null until LoadOptionData has run.
        if (option_prefs == null)
        {
            return null;
        }
        //値を取得してそれを持つクラスを返す
        return option_prefs.GetOptionSoundData();
    }

    public UiOptionCameraData GetOptionCameraData()
    {
        if (option_prefs == null)
        {
            return null;
        }
        //値を取得してそれを持つクラスを返す
        return option_prefs.GetOptionCameraData();
    }

    public UiOptionVisibleResrictionData GetOptionVisibleResrictionData()
    {
        if (option_prefs == null)
        {
            return null;
        }
        //値を取得してそれを持つクラスを返す
        return option_prefs.GetOptionVisibleResrictionData();
    }

    public void SaveOptionData(UiOptionMenuDataBase[] _a_option_menu_data)
    {
        // Converts the menu data array with the static OptionPrefs.ConvertOptionData and then
        // writes it; option_prefs must be loaded.
        option_prefs.Write(OptionPrefs.ConvertOptionData(_a_option_menu_data));
    }
    //OptionPrefsここまで

    //PartyPrefsここから
    public void SavePartyData(bool _invitation_answer, string _auto_message)
    {
        // None of the three party methods has a null fallback, so LoadPartyData must come first.
        party_prefs.Write(PartyPrefs.ConvertPartyData(_invitation_answer, _auto_message));
    }

    public bool GetPartyData_InvitationAnswer()
    {
        return party_prefs.GetInvitationAnswer();
    }

    public string GetPartyData_AutoMessage()
    {
        return party_prefs.GetAutoMessage();
    }
    //PartyPrefsここまで

    //OrderHistoryPrefsここから
    public void AddAndSaveOrderHistoryData(int _order_id)
    {
        // The id is added to the in-memory history first, and then the whole history is converted
        // and written, so the write includes the new entry.
        order_history_prefs.AddOrderHistory(_order_id);
        order_history_prefs.Write(order_history_prefs.ConvertOrderHistoryData());
    }

    public List<OrderHistoryPrefs.OrderHistoryItem> GetOrderHistoryList()
    {
        return order_history_prefs.orderHistoryItemList;
    }
    //OrderHistoryPrefsここまで

    //AssetBundlePrefsここから
    public Dictionary<string, string> GetAssetBundleVersions()
    {
        // Returns null when the asset bundle store is not loaded, and LoadInitialData does not
        // load it.
        if(asset_bundle_prefs == null)
        {
            return null;
        }
        return asset_bundle_prefs.AssetBundleVersions;
    }

    public void SaveAssetBundlePrefs()
    {
        // Persists the asset bundle store's current state; LoadAssetBundleData must have run
        // first.
        asset_bundle_prefs.WriteData();
    }
    //AssetBundlePrefsここまで

    //Tutorial
    public GameParameter.TutorialCheckPoint GetTutorialCheckPoint()
    {
        // The tutorial methods have no null check and rely on LoadTutorialData having run.
        return tutorial_prefs.GetTutorialCheckPoint();
    }

    public bool IsMatchCheckPoint(GameParameter.TutorialCheckPoint _check_point)
    {
        return (GetTutorialCheckPoint() == _check_point);
    }

    public bool IsFinishedTutorial()
    {
        // The tutorial counts as finished only when the stored check point equals TUTORIAL_FINISH
        // exactly.
        return IsMatchCheckPoint(GameParameter.TutorialCheckPoint.TUTORIAL_FINISH);
    }

    public void SaveTutorialCheckPoint(GameParameter.TutorialCheckPoint _check_point)
    {
        // TutorialPrefs.WriteData also reads the value back, so GetTutorialCheckPoint reflects the
        // new value right after this call.
        tutorial_prefs.WriteData(_check_point);
    }

    public void InitEmotionSlot(int _player_id, out Dictionary<ActionButtons.ACTION_BUTTONS, int> _dic_emotion)
    {
        // The dictionary is created with the custom comparer before any lookup, so an unknown
        // player id still yields an empty, non-null result.
        _dic_emotion = new Dictionary<ActionButtons.ACTION_BUTTONS, int>(new ActionButtons.DicActionButtonCompare());

        if(dic_player_data.TryGetValue(_player_id, out ForEachPlayer _player_data) == false){ return; }

        // Keys are cast to ACTION_BUTTONS and values stay ints; if the stored list repeats a key,
        // the first entry wins.
        for(int i = 0, _count = _player_data.slotConfig.listEmotionBindData.Count; i < _count; ++i)
        {
            var _bind_data = _player_data.slotConfig.listEmotionBindData[i];

            var _key = (ActionButtons.ACTION_BUTTONS)_bind_data.Key;

            if(_dic_emotion.ContainsKey(_key) == false)
            {
                _dic_emotion.Add(_key, _bind_data.Value);
            }
        }
    }

    public void SaveEmotionSlot(int _player_id, Dictionary<ActionButtons.ACTION_BUTTONS,int> _dic_emotion)
    {
        // Does nothing for a player id that LoadPlayerData has not registered.
        if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _player_data))
        {
            _player_data.slotConfig.WriteEmotionSlot(_dic_emotion);
        }
    }

    public void SaveResetEmotionSlot(int _player_id)
    {
        if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _player_data))
        {
            _player_data.slotConfig.WriteResetEmotionSlot();
        }
    }

    public void InitArmsSlot(GameParameter.ArmsModeType _arms, int _player_id, out Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> _dic_config)
    {
        // As in InitEmotionSlot, an unregistered player gets an empty dictionary.
        _dic_config = new Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS>(new ActionButtons.DicSkillCompare());

        if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _player_data) == false) { return; }

        // BLADE selects the blade list, and every other arms type selects the gun list.
        var _arms_bind_data = (_arms == GameParameter.ArmsModeType.BLADE) ? _player_data.slotConfig.listBladeBindData
                                                : _player_data.slotConfig.listGunBindData ;

        for (int i = 0; i < _arms_bind_data.Count; ++i)
        {
            var _blade_bind_data = _arms_bind_data[i];

            // Each stored pair maps a Skill key to an ACTION_BUTTONS value, so the default blade
            // entry (0, 3) becomes Skill 0 bound to button 3; a repeated key keeps its first
            // entry.
            var _key = (UIBtlSpritesManager.Skill)_blade_bind_data.Key;

            if (_dic_config.ContainsKey(_key) == false)
            {
                _dic_config.Add(_key, (ActionButtons.ACTION_BUTTONS)_blade_bind_data.Value);
            }
        }
    }

    public void SaveArmsSlot(GameParameter.ArmsModeType _arms_type, int _player_id, Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> _dic_config)
    {
        // Unlike InitArmsSlot, arms types other than BLADE and GUN fall to default and save
        // nothing.
        switch (_arms_type)
        {
            case GameParameter.ArmsModeType.BLADE:

                if( dic_player_data.TryGetValue(_player_id, out ForEachPlayer _blade_data))
                {
                    _blade_data.slotConfig.WriteBladesSlot(_dic_config);
                }    
                break;
            case GameParameter.ArmsModeType.GUN:

                if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _gun_data))
                {
                    _gun_data.slotConfig.WriteGunsSlot(_dic_config);
                }
                break;
            default:
                break;
        }
    }

    public void SaveResetArmsSlot(GameParameter.ArmsModeType _arms_type, int _player_id)
    {
        // A reset restores the SlotConfigPrefs defaults for that arms type and writes them at
        // once; other arms types do nothing.
        switch (_arms_type)
        {
            case GameParameter.ArmsModeType.BLADE:

                if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _blade_data))
                {
                    _blade_data.slotConfig.WriteResetBladesSlot();
                }
                break;
            case GameParameter.ArmsModeType.GUN:

                if (dic_player_data.TryGetValue(_player_id, out ForEachPlayer _gun_data))
                {
                    _gun_data.slotConfig.WriteResetGunsSlot();
                }
                break;
            default:
                break;
        }
    }

    public void DestroyData(int _delete_player_id)
    {
        // Deletes the player's slot config key and drops the cached entry. A later LoadPlayerData
        // for the same id builds a new store, finds no key and writes the defaults again.
        if(dic_player_data.TryGetValue(_delete_player_id, out ForEachPlayer _player_data))
        {
            _player_data.DeleteAllData();
            dic_player_data.Remove(_delete_player_id);
        }
    }


    //GeoAuthここから-------------------
    public void GeoAuthSaveOnCreate(string geoPasscord)
    {
        // Only the CryptUtility.Encyript form of the passcode is stored, and it is written at
        // once; geo_auth_prefs must be loaded.
        geo_auth_prefs.GeoPasscord = CryptUtility.Encyript(geoPasscord);
        geo_auth_prefs.WriteData();
    }

    public void GeoAuthSaveLegacyToken(string legacyToken)
    {
        geo_auth_prefs.GeoLegacyToken = CryptUtility.Encyript(legacyToken);
        geo_auth_prefs.WriteData();
    }

    public string GeoAuthGetGarnorexId()
    {
        // The geo auth getters share this guard: they return an empty string when the store is
        // unloaded or the stored value is empty, before any decryption.
        if(geo_auth_prefs == null)
        {
            return string.Empty;
        }

        if(String.IsNullOrEmpty(geo_auth_prefs.GeoPasscord))
        {
            return string.Empty;
        }

        // Returns the first 11 characters of the decrypted passcode; a decrypted value shorter
        // than 11 characters makes Substring throw ArgumentOutOfRangeException.
        return CryptUtility.Decrypt(geo_auth_prefs.GeoPasscord).Substring(0, 11);
    }

    public string GeoAuthGetLegacyToken()
    {
        if(geo_auth_prefs == null)
        {
            return string.Empty;
        }

        if (String.IsNullOrEmpty(geo_auth_prefs.GeoLegacyToken))
        {
            return string.Empty;
        }

        return CryptUtility.Decrypt(geo_auth_prefs.GeoLegacyToken);
    }

    public string GeoAuthGetPasscord()
    {
        if(geo_auth_prefs == null)
        {
            return string.Empty;
        }

        if (String.IsNullOrEmpty(geo_auth_prefs.GeoPasscord))
        {
            return string.Empty;
        }

        return CryptUtility.Decrypt(geo_auth_prefs.GeoPasscord);
    }
    //GeoAuthここまで-------------------
    public void SetReviewInducingPrefsDisableFlag(bool _state)
    {
        // The review setters change only the in-memory store, and nothing reaches PlayerPrefs
        // until RequestWrittingData is called. Each of them silently does nothing when the store
        // is unloaded.
        if(review_inducing_prefs == null){ return; }

        review_inducing_prefs.SetDisableFlag(_state);
    }

    public void SetReviewInducingPrefsMissionClearCount(int _clear_count)
    {
        if(review_inducing_prefs == null){ return; }
        review_inducing_prefs.SetMissionClearCount(_clear_count);
    }
    
    public ReviewInducingPrefsData GetReviewInducingPrefsData()
    {
        if(review_inducing_prefs == null){ return null; }
        // Returns a new snapshot object, so later setter calls do not change data already handed
        // out.
        return review_inducing_prefs.GetPrefsData();
    }

    public void RequestWrittingData()
    {
        if(review_inducing_prefs == null){ return; }

        review_inducing_prefs.WriteData();
    }

    public bool IsExistReviewInducingPrefs()
    {
        // Lets callers tell an unloaded review store apart from stored defaults, since the other
        // review methods fall back silently.
        return (review_inducing_prefs != null);
    }

    public double GetLastLoginBonusDate()
    {
        // PositiveInfinity is returned when the login bonus store is unloaded.
        double _date = Double.PositiveInfinity;

        if (login_bonus_prefs != null)
        {
            _date = login_bonus_prefs.lastLoginBonusDate;
        }

        return _date;
    }

    public void SaveLastLoginBonusDate(double _date)
    {
        // Silently skips saving when the store is unloaded, unlike most savers in this class.
        if (login_bonus_prefs == null) return;

        login_bonus_prefs.lastLoginBonusDate = _date;
        login_bonus_prefs.WriteData();
    }

    /// <summary>
    /// Per-player holder; its constructor reads the player's slot config at once, so creating one
    /// touches PlayerPrefs.
    /// </summary>
    private class ForEachPlayer
    {
        public SlotConfigPrefs slotConfig { get; private set; }
        public ForEachPlayer(int _player_id)
        {
            slotConfig = new SlotConfigPrefs(_player_id);
            slotConfig.ReadData();
        }

        public void DeleteAllData()
        {
            slotConfig.DeleteData();
        }
        public void ReadAllData()
        {
            // After DeleteAllData, this re-read reaches SlotConfigPrefs.load_function with the key
            // missing.
            slotConfig.ReadData();
        }

    }
}
