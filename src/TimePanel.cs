/*
 * Shows the controller's current time as text and refreshes it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

class TimePanel : ExtMonoBeh
{
    Text _val;

    public TimePanel()
    {
    }

    void Awake()
    {
        _val = GetChild<Text>("txt_time");
    }

    void Update()
    {
        _val.text = GameContext.Controller.GetCurTime().ToString();
    }
}
