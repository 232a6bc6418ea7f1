/*
 * Builds GUI screens from resource prefabs on demand, caches them by name, and moves between them
 * with a back stack driven by space-separated command strings. Awake publishes the instance as
 * CurManager. Start runs the OnStart hook and then opens StartScreen. SwitchScreen stacks the
 * current screen and shows the next one. MoveScreenBack pops screens until it reaches a named one.
 * A growing pool of AudioSource components on the same object plays sound clips.
 */
using UnityEngine;
using System.Collections.Generic;

using utils;

class ScreenManager : ExtMonoBeh
{
    public static ScreenManager CurManager { get; protected set; }
    /// <summary>
    /// Every screen ever created, searched by name in GetScreen; entries are only ever added.
    /// </summary>
    private readonly List<GuiScreen> _screens = new List<GuiScreen>();
    /// <summary>
    /// Screens covered by SwitchScreen, restored in pop order by MoveScreenBack.
    /// </summary>
    private readonly Stack<GuiScreen> _stack = new Stack<GuiScreen>();
    [SerializeField]
    protected string PrefabFolder = "screens";
    [SerializeField]
    protected string StartScreen;

    private void Awake()
    {
        CurManager = this;
        OnAwake();
    }

    protected virtual void OnAwake() { }

    private void Start()
    {
        OnStart();
        if (!string.IsNullOrEmpty(StartScreen))
            SwitchScreen(StartScreen);
    }

    protected virtual void OnStart() { }

    protected GuiScreen CreateScreen(string scrName)
    {
        // PrefabFolder is tried first and "screens" second, though the error reports only the
        // second path.
        GameObject prefab = Resources.Load<GameObject>(PrefabFolder + "/" + scrName);
        if (prefab == null)
            prefab = Resources.Load<GameObject>("screens/" + scrName);
        if (prefab == null)
        {
            Debug.LogError("screen not found: screens/" + scrName);
            return null;
        }

        GameObject newScreen = Helper.Clone(prefab, transform);
        GuiScreen scr = newScreen.GetComponent<GuiScreen>();
        // This name is the key GetScreen matches, so it must equal the requested screen name.
        scr.name = scrName;
        scr.Visible = true;

        _screens.Add(scr);
        return scr;
    }

    public GuiScreen GetScreen(string scrName)
    {
        for (int i = 0; i < _screens.Count; i++)
            if (_screens[i].name == scrName)
                return _screens[i];
        return CreateScreen(scrName);
    }

    /// <summary>
    /// Asking about a screen still creates it if it is missing and leaves it with Visible set to
    /// false.
    /// </summary>
    public bool IsSwitchToOver(string args)
    {
        string[] words = args.Split(' ');

        // switching back doesn't mean movement among screens.
        if (words[0] == "_back_") return false;

        GuiScreen nextScreen = GetScreen(words[0]);
        if (nextScreen == null) return false;

        nextScreen.Visible = false;
        return nextScreen.IsOver;
    }

    public void SwitchScreen(string args)
    {
        // For "shop tab2 1", the screen is "shop", the parameter is "tab2" and the show type is
        // Helper.Parse("1"). For "_back_ menu", control goes to MoveScreenBack("menu").
        string[] words = args.Split(' ');
        string screenParam = (words.Length > 1) ? words[1] : string.Empty;
        int showType = (words.Length > 2) ? Helper.Parse(words[2]) : 0;

        if (words[0] == "_back_")
        {
            MoveScreenBack(screenParam);
            return;
        }

        GuiScreen nextScreen = GetScreen(words[0]);
        if (nextScreen == null)
            return;
        if (_curScreen != null)
        {
            // An over-screen leaves the current one un-hidden beneath it.
            if (!nextScreen.IsOver)
                _curScreen.OnHide();
            // The previous screen is stacked either way, so "_back_" can return to it.
            _stack.Push(_curScreen);
        }
        _curScreen = nextScreen;
        _curScreen.SetShowParams(screenParam, showType);
        _curScreen.Show(false, false);
        OnSwitchScreen();
    }

    protected virtual void OnSwitchScreen() { }

    public void MoveScreenBack(string toScreen = "")
    {
        // This is read before popping, so the revealed screen's Show learns whether the closed
        // screen was an over-screen.
        bool prevScreenOver = _curScreen.IsOver;

        // With nothing beneath, the current screen stays.
        if (_stack.Count == 0) return;
        _curScreen.OnHide();
        _curScreen = _stack.Pop();
        // With stack [A, B] and target "A", B is popped, does not match, and the recursion pops A
        // and shows it.
        if (string.IsNullOrEmpty(toScreen) || _curScreen.name == toScreen)
        {
            _curScreen.Show(true, prevScreenOver);
            OnSwitchScreen();
        }
        else
            MoveScreenBack(toScreen);
    }

    public bool IsStackEmpty { get { return _stack.Count == 0; } }

    public GuiScreen CurScreen { get { return _curScreen; } }
    private GuiScreen _curScreen;

    public virtual void PlayMusic(string theme) { }
    public virtual bool IsSoundOn() { return true; }

    private readonly List<AudioSource> _sounds = new List<AudioSource>();
    /// <summary>
    /// Only the first source holding that clip is stopped.
    /// </summary>
    public void StopSound(string clip)
    {
        for (int i = 0; i < _sounds.Count; i++)
            if (_sounds[i].clip.name == clip)
            {
                _sounds[i].Stop();
                break;
            }
    }
    public void PlaySound(string clip, bool loop = false, float delay = 0)
    {
        if (!IsSoundOn()) return;

        // A looping clip already held by a source is reused, set to loop, restarted only when
        // stopped.
        if (loop)
            for (int i = 0; i < _sounds.Count; i++)
                if (_sounds[i].clip.name == clip)
                {
                    _sounds[i].loop = true;
                    if (!_sounds[i].isPlaying)
                        _sounds[i].PlayDelayed(delay);
                    return;
                }

        AudioClip sound = ResStorage.GetSound("sounds/" + clip);
        // A source is idle when it is not playing; idle sources are reused before a new one is
        // added.
        for (int i = 0; i < _sounds.Count; i++)
            if (!_sounds[i].isPlaying)
            {
                _sounds[i].clip = sound;
                _sounds[i].loop = loop;
                _sounds[i].PlayDelayed(delay);
                return;
            }

        // The pool grows by one AudioSource on this object when every source is busy.
        _sounds.Add(gameObject.AddComponent<AudioSource>());
        _sounds[_sounds.Count - 1].clip = sound;
        _sounds[_sounds.Count - 1].loop = loop;
        _sounds[_sounds.Count - 1].PlayDelayed(delay);
    }

}
