/*
 * Holds a static CreateEnemy signature that takes an enemy ID and a callback receiving a
 * GameObject and a Puppeteer.
 */
using System;
using UnityEngine;

public class EditorToolUtility {
	public static void CreateEnemy(EnemyID _enemy_id, Action<GameObject, Puppeteer> _action) {
	}
}
