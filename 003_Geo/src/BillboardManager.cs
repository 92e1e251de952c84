/*
 * Calls every registered billboard callback with a camera. UpdateBillboards passes the given
 * camera to each callback in list order, skipping null entries, and remembers it. AddCallback runs
 * a new callback at once with that remembered camera when there is one, so the callback need not
 * wait for the next update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BillboardManager : SingletonMonoBehaviour<BillboardManager>
{
	//Delegate
	public delegate void DelBackBillboard(Camera _camera);

	//Use Camera
	private Camera pre_use_camera;

	//Delegate List
	private List<DelBackBillboard> list_billboard = new List<DelBackBillboard>();

	/**************************************************************************
	 * 
	 * 
	 *
	 * PUBLIC
	 * 
	 * 
	 * 
	 * 
	 * **/
	//----------------------------------------
	/*
	 * Cameraを設定して、登録されているビルボードを出現させます
	 * @param : Camera
	 */
	//----------------------------------------
	public void UpdateBillboards(Camera _main_camera)
	{
		// Count is read on each pass, so a callback added during the update also runs in this same
		// loop.
		for(int i = 0; i < list_billboard.Count; i++){
			DelBackBillboard back = list_billboard[i];
			if (back != null){
				back(_main_camera);
			}
		}
		pre_use_camera = _main_camera;
	}
	
	//----------------------------------------
	/*
	 * ビルボードを登録するのに使用
	 * @param : DelBackBillboard
	 */
	//----------------------------------------
	public void AddCallback(DelBackBillboard _bill)
	{
		if (_bill == null) return;
		// Duplicates are allowed: the same delegate added twice runs twice per update, and
		// DeleteCallback's List.Remove drops only one occurrence.
		list_billboard.Add(_bill);
		
		if (null != pre_use_camera) _bill(pre_use_camera);
	}
	
	//----------------------------------------
	/*
	 * ビルボードを登録リストから削除するのに使用
	 * @param : DelBackBillboard
	 */
	//----------------------------------------
	public void DeleteCallback(DelBackBillboard _bill)
	{
		if (_bill == null) return;
		list_billboard.Remove(_bill);
	}

	/**************************************************************************
	 * 
	 * 
	 *
	 * MonoBehaviour
	 * 
	 * 
	 * 
	 * 
	 * **/
	void Awake()
	{
		SetParent("GameManager");
	}

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{


	}
}
