/*
 * Controls the menu scene. It redirects to loading while data is absent, starts music, quits on
 * Escape, opens the screens queued in ReturnScreen and plays or pauses music according to the
 * music option.
 */
using UnityEngine;

class MenuContext : ScreenManager
{

    /// <summary>
    /// Semicolon-separated screen names: "a;b" switches to a and then to b on the next Update, and
    /// the field is then cleared.
    /// </summary>
    public static string ReturnScreen;

	AudioSource _gameMusic;

    protected override void OnAwake()
    {
		base.OnAwake();

		if (!DataStorage.IsLoaded)
		{
			// Storing this scene's name makes the loading scene come back here once data is ready.
			LoadingContext.LoadScene = gameObject.scene.name;
			UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
			return;
		}

		_gameMusic = GetChild<AudioSource>("Music");
	}

	protected override void OnStart()
	{
        base.OnStart();
        SwitchMusic(true);
	}

	void Update()
    {

		if (Input.GetKey(KeyCode.Escape))
        {
            Helper.Quit();
        }

        if (!string.IsNullOrEmpty(ReturnScreen))
        {
            var screens = ReturnScreen.Split(';');
            for (int i = 0; i < screens.Length; i++)
            {
                SwitchScreen(screens[i]);
            }

            // Clearing the queue stops the same screens from being switched to again on every
            // frame.
            ReturnScreen = string.Empty;
        }
    }

    public void SwitchMusic(bool play)
    {
		// When music is off, play requests do nothing and any playing track is paused.
		if (Options.Instance.MusicOn)
        {
            if (!play && _gameMusic.isPlaying)
            {
                _gameMusic.Pause();
            }

            if (play)
            {
                if (_gameMusic.isPlaying)
                {
                    _gameMusic.UnPause();
                }
                else
                {
                    _gameMusic.Play();
                }
            }
        }
        else
        {
            if (_gameMusic.isPlaying)
            {
                _gameMusic.Pause();
            }   
        }
    }

	/// <summary>
	/// Sound effects follow their own option, separate from music.
	/// </summary>
	public override bool IsSoundOn()
	{
		return Options.Instance.SoundsOn;
	}
}
