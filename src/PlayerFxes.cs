/*
 * Switches the player's effect objects on and off. HideAll deactivates all nine objects, and Play
 * restarts one of four pickup effects chosen by a string key. The dodge and iddqd objects are
 * exposed through properties so other code can toggle them directly.
 */
using UnityEngine;

internal class PlayerFxes : ExtMonoBeh
{
    [SerializeField]
    private GameObject _pickHoney;

    [SerializeField]
    private GameObject _pickHelmet;

    [SerializeField]
    private GameObject _pickUmbrella;

    [SerializeField]
    private GameObject _pickCoin;

    [SerializeField]
    private GameObject _dodgeEasy;

    [SerializeField]
    private GameObject _dodgeNormal;

    [SerializeField]
    private GameObject _dodgeHard;

    [SerializeField]
    private GameObject _lostHoney;

    [SerializeField]
    private GameObject _iddqd;

    public GameObject DodgeHard { get { return _dodgeHard; } }
    public GameObject DodgeNormal { get { return _dodgeNormal; } }
    public GameObject DodgeEasy { get { return _dodgeEasy; } }
    public GameObject Iddqd { get { return _iddqd; } }

    /// <summary>
    /// Deactivates every effect object, including lost honey, which has neither a property nor a
    /// Play key of its own.
    /// </summary>
    public void HideAll()
    {
        _pickCoin.SetActive(false);
        _pickHoney.SetActive(false);
        _pickUmbrella.SetActive(false);
        _dodgeEasy.SetActive(false);
        _dodgeNormal.SetActive(false);
        _dodgeHard.SetActive(false);
        _pickHelmet.SetActive(false);
        _lostHoney.SetActive(false);
        _iddqd.SetActive(false);
    }

    /// <summary>
    /// Unrecognised keys do nothing. Each branch deactivates the object and then reactivates it. An
    /// effect that is already showing is therefore disabled and enabled again rather than left as
    /// it was, so components that start on enable run again.
    /// </summary>
    public void Play(string what)
    {
        if (what == "coin")
        {
            _pickCoin.SetActive(false);
            _pickCoin.SetActive(true);
        }
        else if (what == "helmet")
        {
            _pickHelmet.SetActive(false);
            _pickHelmet.SetActive(true);
        }
        else if (what == "umbrella")
        {
            _pickUmbrella.SetActive(false);
            _pickUmbrella.SetActive(true);
        }
        else if (what == "honey")
        {
            _pickHoney.SetActive(false);
            _pickHoney.SetActive(true);
        }
    }
}
