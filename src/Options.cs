/*
 * Holds the sound, music and notification switches and the current language, and reads and writes
 * them under the "options" save name. Each switch that is missing from the data loads as true.
 */
using UnityEngine;
using utils;

public class Options : IWantSave
{
    #region Instance
    public static Options Instance { get; private set; }
    #endregion

    #region Params
    public bool SoundsOn = true;
    public bool MusicOn = true;
    public bool NotifsOn = true;
    #endregion

    #region Constructor
    public Options()
    {
        // Each new instance replaces the static Instance.
        Instance = this;
        WanterName = "options";
    }
    #endregion

    #region Public
    public override void Load(JSONNode data)
    {
        SoundsOn = data.GetBool("sound", true);
        MusicOn = data.GetBool("music", true);
        NotifsOn = data.GetBool("notifs", true);
        // If there is no saved "lang" key, the device's system language is used.
        Lang.Instance.SetLang(data.GetEnum("lang", Application.systemLanguage));
    }

    public override void Save(JSONNode data)
    {
        data.Add("sound", SoundsOn);
        data.Add("music", MusicOn);
        data.Add("notifs", NotifsOn);
        data.Add("lang", Lang.Instance.CurLang.ToString());
    }
    #endregion
}
