/*
 * An empty ScriptableObject that CreateAssetMenu lets the editor create as an asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class AssetBundleContainer : ScriptableObject {
}
