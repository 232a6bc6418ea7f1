/*
 * Applies the language picked on the settings language screen, then refreshes the options screen,
 * hides this one and saves. The button name chooses the language. An unknown name leaves the
 * language unchanged, but the refresh, hide and save steps still run.
 */
using UnityEngine;
using UnityEngine.UI;

class LangWnd : GuiScreen {
    protected override void OnBtnClick(string btn, ClickAction action)
    {
        switch (btn)
        {
            case "btn_ru":
                Lang.Instance.SetLang(SystemLanguage.Russian);
                break;
            case "btn_fr":
                Lang.Instance.SetLang(SystemLanguage.French);
                break;
            case "btn_jp":
                Lang.Instance.SetLang(SystemLanguage.Japanese);
                break;
            case "btn_cn":
                Lang.Instance.SetLang(SystemLanguage.Chinese);
                break;
            case "btn_de":
                Lang.Instance.SetLang(SystemLanguage.German);
                break;
            case "btn_en":
                Lang.Instance.SetLang(SystemLanguage.English);
                break;
            case "btn_it":
                Lang.Instance.SetLang(SystemLanguage.Italian);
                break;
        }

        ((OptionsWnd)Parent).UpdateStates();

        DelayedHideNode();
        Saver.DoSave();
    }
}
