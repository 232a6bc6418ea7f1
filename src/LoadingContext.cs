/*
 * Polls every frame until DataLoader reports loaded, switches its mode for arcade or runner
 * targets, hides the banner and opens the scene named in LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

class LoadingContext : ScreenManager
{

    /// <summary>
    /// MenuContext writes its own scene name here before redirecting, so loading returns to it;
    /// otherwise the target is menu.
    /// </summary>
    public static string LoadScene = "menu";
    public static bool IsPublishBuild;

    [SerializeField] bool _isPublishBuild;

    protected override void OnAwake()
    {
        base.OnAwake();

        IsPublishBuild = _isPublishBuild;

        // Publish builds cap the frame rate at 25, and -1 leaves the platform default.
        Application.targetFrameRate = _isPublishBuild ? 25 : -1;    
    }

    void Update()
    {
        if (DataLoader.Instance.IsLoaded)
        {

            if (LoadScene == "arcade")
            {
                DataLoader.SwitchToArcade();
            }
            else if (LoadScene == "runner")
            {
                DataLoader.SwitchToSurvive();
            }

            if (AdsManager.Instance != null)
            {
                AdsManager.HideBanner();
            }

            SceneManager.LoadScene(LoadScene);
        }
    }

}
