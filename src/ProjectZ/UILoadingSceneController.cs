/*
 * Swaps to the UI scene. On enable it stops all audio, then a coroutine unloads unused assets and
 * waits 0.2 seconds. It then loads "UIScene" asynchronously from the UIScenes asset bundle
 * obtained through Wendy, and releases that bundle reference only after loading has finished.
 */
using UnityEngine;
using System.Collections;
using Cynora.Behaviours;
using Cynora.ProjectZ.BobTheBuilder;

namespace Cynora.ProjectZ
{
    public class UILoadingSceneController : MonoBehaviour
    {
        private void OnEnable()
        {
            UnityPersistentSingleton<AudioManager>.Instance.Stop();
            StartCoroutine("LoadUIScene");
        }

        private IEnumerator LoadUIScene()
        {
            Resources.UnloadUnusedAssets();

            yield return new WaitForSeconds(0.2f);

            IAssetBundleRef assetBundle = UnityPersistentSingleton<Wendy>.Instance.GetAssetBundleRef(AssetBundleId.UIScenes);
            yield return assetBundle.LoadSceneAsync("UIScene");

            UnityPersistentSingleton<Wendy>.Instance.ReleaseAssetBundleRef(assetBundle);
        }
    }
}
