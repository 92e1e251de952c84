/*
 * Turns one row of trail gradation master data into a prefab name, a material folder and name, and
 * up to three gradient color keys. A key is kept only when its location is 0 or more. Locations
 * are read as percentages, so 50 becomes time 0.5 and -1 drops that color.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.MasterData;
using Geo.Common.Tools;

// 残像数値管理クラス
public class TrailEffectParameter {
	//グラデーションパラメータ
	GradientColorKey[] gradation_params;

	/**
	 * Constractor
	 */
	public TrailEffectParameter(TrailGradationData _import_data) {
		prefabName = _import_data.TrailPrefab;
		materialSubFolder = _import_data.MaterialSubFolder;
		materialName = _import_data.MaterialName;

		//GradientColorKey
		List<GradientColorKey> list_grad = new List<GradientColorKey>();
		if(_import_data.Location1 >= 0) {
			list_grad.Add(new GradientColorKey(_import_data.Color1, _import_data.Location1 * 0.01f));
		}
		if(_import_data.Location2 >= 0) {
			list_grad.Add(new GradientColorKey(_import_data.Color2, _import_data.Location2 * 0.01f));
		}
		if(_import_data.Location3 >= 0) {
			list_grad.Add(new GradientColorKey(_import_data.Color3, _import_data.Location3 * 0.01f));
		}
		gradation_params = list_grad.ToArray();
	}

	/**
	 * 読み込むMaterialの配置先フォルダ
	 */
	public string materialSubFolder { get; private set; }
	public string materialName { get; private set; }
	public string prefabName { get; private set; }

	/**
	 * グラデーションパラメータのClone
	 */
	public GradientColorKey[] GetGradationParameters() {
		// Returns a copy of the array, and since GradientColorKey is a struct, changes to the copy
		// leave the stored keys untouched.
		return gradation_params.Clone() as GradientColorKey[];
	}
}
