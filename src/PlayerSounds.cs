/*
 * Plays the player's sounds by string key. Setup sets each source's mute flag from the SoundsOn
 * option, Play fires one-shot sounds, and SetPlaying starts or pauses three looping sources. Coin
 * sounds use a small pool of clones so that several can overlap.
 */
using System.Collections.Generic;

using UnityEngine;

internal class PlayerSounds : ExtMonoBeh
{
    [SerializeField]
    private AudioSource _takeHelmet;

    [SerializeField]
    private AudioSource _takeCoin;

    [SerializeField]
    private AudioSource _takeUmbrella;

    [SerializeField]
    private AudioSource _takeX2;

    [SerializeField]
    private AudioSource _takeMagnet;

    [SerializeField]
    private AudioSource _takeNitro;

    [SerializeField]
    private AudioSource _takeBreak;

    [SerializeField]
    private AudioSource _fly;

    [SerializeField]
    private AudioSource _nitro;

    [SerializeField]
    private AudioSource _break;
    [SerializeField]
    private AudioSource _dodge;

    /// <summary>
    /// Holds clones of the coin source, added on demand up to five and never removed.
    /// </summary>
    private readonly List<AudioSource> _coins = new List<AudioSource>();

    #region API 

    /// <summary>
    /// Mutes all eleven serialized sources when SoundsOn is false. The clones in the coin pool are
    /// separate objects and are not touched here.
    /// </summary>
    public void Setup()
    {
        _takeX2.mute = !Options.Instance.SoundsOn;
        _takeMagnet.mute = !Options.Instance.SoundsOn;
        _takeUmbrella.mute = !Options.Instance.SoundsOn;
        _takeCoin.mute = !Options.Instance.SoundsOn;
        _takeHelmet.mute = !Options.Instance.SoundsOn;
        _takeNitro.mute = !Options.Instance.SoundsOn;
        _takeBreak.mute = !Options.Instance.SoundsOn;
        _fly.mute = !Options.Instance.SoundsOn;
        _nitro.mute = !Options.Instance.SoundsOn;
        _break.mute = !Options.Instance.SoundsOn;
        _dodge.mute = !Options.Instance.SoundsOn;
    }

    /// <summary>
    /// Plays the first pool entry that is not playing. If all entries are busy and fewer than five
    /// exist, it clones the coin source with no parent and plays the clone. When five are busy the
    /// sound is skipped, so at most five coin sounds overlap.
    /// </summary>
    private void PlayTakeCoins()
    {
        for (int i = 0; i < _coins.Count; i++)
        {
            if (!_coins[i].isPlaying)
            {
                _coins[i].Play();
                return;
            }
        }

        if (_coins.Count < 5)
        {
            var ins = Helper.Clone<AudioSource>(_takeCoin.gameObject, null);
            _coins.Add(ins);
            ins.Play();
        }
    }

    /// <summary>
    /// Returns at once when sounds are off. The keys "nitro" and "break" play the pickup sources
    /// here, not the looping ones driven by SetPlaying. Any other key is ignored.
    /// </summary>
    public void Play(string sound)
    {
        if (!Options.Instance.SoundsOn)
        {
            return;
        }

        if (sound == "coin")
        {
            this.PlayTakeCoins();
        }
        else if (sound == "helmet")
        {
            this._takeHelmet.Play();
        }
        else if (sound == "umbrella")
        {
            this._takeUmbrella.Play();
        }
        else if (sound == "x2")
        {
            this._takeX2.Play();
        }
        else if (sound == "magnite")
        {
            this._takeMagnet.Play();
        }
        else if (sound == "nitro")
        {
            this._takeNitro.Play();
        }
        else if (sound == "break")
        {
            this._takeBreak.Play();
        }
        else if (sound == "fly")
        {
            this._fly.Play();
        }
        else if (sound == "dodge")
        {
            this._dodge.Play();
        }
    }

    /// <summary>
    /// Passing false pauses the source. Passing true plays it only when it is not already playing,
    /// so calling this every frame does not restart it.
    /// </summary>
    public void SetPlaying(string sound, bool play)
    {
        if (!Options.Instance.SoundsOn)
        {
            return;
        }

        if (sound == "fly")
        {
            if (!play)
            {
                this._fly.Pause();
            }
            else
            if (!this._fly.isPlaying)
            {
                this._fly.Play();
            }
        }
        else
        if (sound == "nitro")
        {
            if (!play)
            {
                this._nitro.Pause();
            }
            else
            if (!this._nitro.isPlaying)
            {
                this._nitro.Play();
            }
        }
        else
        if (sound == "break")
        {
            if (!play)
            {
                this._break.Pause();
            }
            else
            if (!this._break.isPlaying)
            {
                this._break.Play();
            }
        }
    }

    #endregion
}
