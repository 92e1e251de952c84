/*
 * Loads the trail gradation table asynchronously from Data/MasterData/ through ResourceManager and
 * stores one TrailEffectParameter per TrailGradationID. LoardParameters clears isReady. The load
 * callback converts the text rows and sets isReady only after every row is stored.
 * GetTrailParameter returns null until then, and also for an unknown ID. If the resource comes
 * back empty, isReady stays false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Geo.MasterData;
using Geo.Common.Tools;

public class TrailParamManager : IReadyCheckable {
	//Masterデータのファイル置いてあるフォルダパス
	private const string PATH_MASTER_DATA_FOLDER = "Data/MasterData/";

	//パラメータ辞書
	private Dictionary<int, TrailEffectParameter> dict_trail_parameters = new Dictionary<int, TrailEffectParameter>();

	public bool isReady { get { return finish_resources_load; } }
	private bool finish_resources_load;	//初期化を終えたかのフラグ

	/**
	 * Masterデータの読み込み
	 */
	public void LoardParameters() {
		finish_resources_load = false;
		string path_tsv = PATH_MASTER_DATA_FOLDER + TrailGradationData.MASTER_BASE_NAME;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path_tsv, 0, callback_load_gradation_param, ResourceManager.ResourceLocation.Auto);
	}
	private void callback_load_gradation_param(ResourceHolder _load_object, int _kickback_id) {
		TextAsset tex_param = ResourceHolder.GetResource<TextAsset>(_load_object);
		if(null == tex_param) {
			return;	//ファイル取得失敗
		}
		set_gradation_data(tex_param.text);
		// Dispose runs only after the text has been converted into parameters.
		_load_object.Dispose();
	}

	/**
	 * テキストデータから引数の読み込み
	 */
	private void set_gradation_data(String _text) {
		TSVTextDataImporter.ImportType type_tsv = TSVTextDataImporter.ImportType.EnumNumber;
		TrailGradationData[] tmp_data = ExcelTextDataImporter.ConvertData<TrailGradationData>(_text, type_tsv);
		TrailEffectParameter param;
		int id;
		foreach(TrailGradationData data in tmp_data) {
			id = data.TrailGradationID;
			param = new TrailEffectParameter(data);
			// Rows are added to whatever the dictionary already holds, and Add throws
			// ArgumentException on an ID that is already present.
			dict_trail_parameters.Add(id, param);
		}
		finish_resources_load = true;
	}

	/**
	 * 残像パラメータの取得
	 */
	public TrailEffectParameter GetTrailParameter(int _id) {
		if(!finish_resources_load) {
			return null;
		}
		if(!dict_trail_parameters.ContainsKey(_id)) {
			return null;
		}
		return dict_trail_parameters[_id];
	}
}
