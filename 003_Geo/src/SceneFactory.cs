/*
 * Builds the scene object for a Scenes value. Each call makes a new empty GameObject and adds the
 * matching SceneInfo component to it.
 */
using UnityEngine;

//------------------------------------------------------------------------------
internal class SceneFactory
{
	//------------------------------------------------------------------
	#region constructor
	
	#endregion


	//------------------------------------------------------------------
	#region public methods

	//! Sceneを作成する
	//=> Scenes	: 作成するシーン
	public static SceneInfo Create(Scenes _scene)
	{
		GameObject gameObject = new GameObject();
		SceneInfo res = null;
		switch (_scene)
		{
			case Scenes.Startup:		res = gameObject.AddComponent<SceneStartup>();			break;
			case Scenes.Movie:			res = gameObject.AddComponent<SceneMovie>();			break;
			case Scenes.WebLogin:		res = gameObject.AddComponent<SceneWebLogin>();			break;
			case Scenes.Title:			res = gameObject.AddComponent<SceneTitle>();			break;
			case Scenes.ResourceDownload: res = gameObject.AddComponent<SceneResourceDownload>(); break;
			// Briefing is served by the main menu scene.
			case Scenes.Briefing:		res = gameObject.AddComponent<SceneMainMenu>();			break;
			case Scenes.Field3D:		res = gameObject.AddComponent<SceneField3D>();			break;
			// Both character-select values use the same SceneCharaSelect component.
			case Scenes.CharaSelect:	res = gameObject.AddComponent<SceneCharaSelect>();		break;
			case Scenes.CharaSelect2:	res = gameObject.AddComponent<SceneCharaSelect>();		break;
			case Scenes.Result:			res = gameObject.AddComponent<SceneResult>();			break;
			case Scenes.Empty:			res = gameObject.AddComponent<SceneEmpty>();			break;
			// Any other value returns null, leaving the GameObject created above without a scene
			// component.
			default:		/*Nothing*/								break;
		}
		return res;
	}

	#endregion
}
