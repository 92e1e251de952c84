/*
 * Single entry point for changing scenes from the tutorial.
 */
using UnityEngine;

public interface ITutorialSceneChanger {
    void SceneChange();
}
