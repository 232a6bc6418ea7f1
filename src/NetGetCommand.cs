using System.Collections;
using UnityEngine;
using utils;

/// <summary>
/// One GET request to the server: the server address + GetUrl(). The JSON answer goes to Payload, then
/// OnComplete runs. A command with Repeat set retries a failed request a few times.
/// </summary>
internal abstract class NetGetCommand
{
    private const int Tries = 3;
    private const float RetryDelay = 2f;

    protected bool Repeat { get; set; }

    public bool Success { get; private set; }

    public JSONNode Payload { get; private set; }

    protected abstract string GetUrl();

    protected virtual void OnComplete()
    {
    }

    public void DoIt()
    {
        Net.Instance.StartCoroutine(Send());
    }

    private IEnumerator Send()
    {
        for (var i = 1; ; i++)
        {
            var www = new WWW(Net.Instance.Server + GetUrl());
            yield return www;
            Success = string.IsNullOrEmpty(www.error);
            if (Success || !Repeat || i == Tries)
            {
                Payload = Success ? JSON.Parse(www.text) : null;
                break;
            }
            yield return new WaitForSeconds(RetryDelay);
        }
        OnComplete();
    }
}
