using UnityEngine;
using utils;

/// <summary>
/// Runs NetGetCommands as coroutines; lives on the persistent DataLoader object. The server address is
/// the "server" value of Resources/settings.json.
/// </summary>
internal class Net : MonoBehaviour
{
    public static Net Instance { get; private set; }

    public string Server { get; private set; }

    private void Awake()
    {
        Instance = this;
        Server = JSON.Parse(Resources.Load<TextAsset>("settings").text).GetKey("server", string.Empty);
    }
}
