/*
 * Loads scenes through an intermediate scene. LoadScene stores the target, clears the timers and
 * opens the interim scene, whose start frees memory and then loads the target asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

class InterimContext : ScreenManager
{

    /// <summary>
    /// Static so the target chosen before the scene change is still there after the interim scene
    /// starts.
    /// </summary>
    static string _scene;

    protected override void OnAwake()
    {
        base.OnAwake();

        // Without a DataLoader instance, control goes to the loading scene instead.
        if (DataLoader.Instance == null)
        {
		    SceneManager.LoadScene("loading");
            return;
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

		StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        yield return new WaitForSeconds(0.1f);
        // Unused assets and garbage are released before the next scene loads, with short waits
        // around this step.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return new WaitForSeconds(0.2f);

        yield return SceneManager.LoadSceneAsync(_scene);
    }

    public static void LoadScene(string sceneName)
    {
        AdsManager.HideBanner();

        _scene = sceneName;
        TimersManager.RemoveAll();
        SceneManager.LoadScene("interim");
    }

}
