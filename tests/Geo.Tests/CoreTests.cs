using System;
using System.IO;
using System.Reflection;
using ExitGames.Client.Photon;
using Geo.Client.Comm;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;
using Geo.Common.Tools;
using Geo.MasterData;
using UnityEngine;
using Xunit;

// The client's core as the program joins it: scenes, resources and master data, prefs.
public class CoreTests
{
	// SceneManager builds and initialises the Startup scene; ChangeScene refuses Startup
	// and no scene, and takes the next scene otherwise.
	[Fact]
	public void ChangeScene_RefusesStartupAndTakesNextScene()
	{
		EngineHost.Reset();
		GeoHost.PointWebAt(Path.Combine(AppContext.BaseDirectory, "web"));
		SceneManager scenes = SingletonMonoBehaviour<SceneManager>.Instance;
		EngineHost.Frame();
		Assert.True(SingletonDeletableMonoBehaviour<StartupManager>.IsEntityInstance);

		Assert.False(scenes.ChangeScene(Scenes.Startup));
		Assert.False(scenes.ChangeScene(Scenes.Invalid));
		Assert.True(scenes.ChangeScene(Scenes.Empty, SceneManager.ChangeType.Immediate));
		Assert.Equal(Scenes.Empty, StartTests.picked_scene(scenes));
	}

	// A *CommManager request reaches the peer stand-in as its packet's table; the server's
	// answer, delivered through the peer listener, reaches the request's callback; after the
	// time-out an answer no longer does.
	[Theory]
	[InlineData(0f, true)]
	[InlineData(ReqResTimeoutTask.TIME_OUT_SECONDS + 1f, false)]
	public void CommManager_RequestReachesPeerAndAnswerReachesCallback(float _answer_after_seconds, bool _answered)
	{
		EngineHost.Reset();
		GeoHost.PointWebAt(Path.Combine(AppContext.BaseDirectory, "web"));
		CommunicationBehaviour comm = FieldStartTests.connect();
		Assert.Equal(ConnectionState.WorldEntered, comm.State);

		const int PLAYER_ID = 7;
		bool called = false;
		Singleton<EquipCommManager>.Instance.EquipListReq(PLAYER_ID, (_is_received) => { called = _is_received; });
		EngineHost.Frame();
		SentOperation sent = PhotonPeer.SentOperations[PhotonPeer.SentOperations.Count - 1];
		Assert.Equal((byte)RequestCode.EquipList, sent.OperationCode);
		Assert.Equal(new EquipListReq(PLAYER_ID).GetPacket(), sent.Parameters);

		EngineHost.Frames((int)(_answer_after_seconds / EngineHost.FrameDelta));
		FieldStartTests.answer(new EquipListRes(PLAYER_ID, new PlayerEquipPacketParameter()));
		comm.Update();
		Assert.Equal(_answered, called);
	}

	// A master-data table is read from Resources through ResourceManager; a missing one
	// reports not loaded.
	[Theory]
	[InlineData("Data/MasterData/SystemSEData", true)]
	[InlineData("Data/MasterData/NoSuchTable", false)]
	public void AsyncMasterDataLoader_ReadsTableFromResources(string _path, bool _exists)
	{
		EngineHost.Reset();
		AsyncMasterDataLoader<SEData> loader = new AsyncMasterDataLoader<SEData>();
		SEData[] rows = null;
		bool called = false;
		loader.LoadFromResources(_path, TSVTextDataImporter.ImportType.AutoDetect, (_rows) => { called = true; rows = _rows; return _rows != null; });
		for (int i = 0; i < 10 && !called; i++)
		{
			Singleton<ResourceManager>.Instance.Update();
			EngineHost.Frame();
		}

		Assert.True(called);
		Assert.Equal(_exists, loader.IsLoadEnd);
		if (_exists) Assert.Contains(rows, _row => _row.SEID == 30002 && _row.FileName == "SE_SYS_ENTER1");
	}

	// A prefs value is stored encrypted and read back from storage by a fresh manager.
	[Fact]
	public void PlayerPrefsManager_StoresPasscodeEncryptedAndReadsItBack()
	{
		EngineHost.Reset();
		const string PASSCODE = "12345678901-secret";
		PlayerPrefsManager writer = new PlayerPrefsManager();
		writer.LoadGeoAuthData();
		writer.GeoAuthSaveOnCreate(PASSCODE);

		EngineHost.Reset();
		Assert.DoesNotContain(PASSCODE, PlayerPrefs.GetString("GeoAuthData"));
		PlayerPrefsManager reader = new PlayerPrefsManager();
		reader.LoadGeoAuthData();
		Assert.Equal(PASSCODE, reader.GeoAuthGetPasscord());
		Assert.Equal("12345678901", reader.GeoAuthGetGarnorexId());
	}

	// A mission receive request the server never answers ends in a time-out, handed to its
	// callback as the time-out task hands it (no packet); the next receive request is sent.
	[Fact]
	public void MissionReceive_SentAgainAfterATimeOut()
	{
		EngineHost.Reset();
		GeoHost.PointWebAt(Path.Combine(AppContext.BaseDirectory, "web"));
		FieldStartTests.connect();
		MissionCommManager missions = SingletonMonoBehaviour<MissionCommManager>.Instance;
		missions.SendMissionRecieve(1, _res => { });
		EngineHost.Frame();
		typeof(MissionCommManager).GetMethod("mission_recieve_res", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(missions, new object[] { ReqResTimeoutResult.Timeout, null });

		PhotonPeer.ClearSentOperations();
		missions.SendMissionRecieve(2, _res => { });
		EngineHost.Frame();
		SentOperation sent = Assert.Single(PhotonPeer.SentOperations, _o => _o.OperationCode == (byte)RequestCode.MissionReceive);
		MissionReceiveReq req = new MissionReceiveReq();
		req.SetValue(sent.Parameters);
		Assert.Equal(2, req.MissionId);
	}
}
