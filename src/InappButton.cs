using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that buys its store SKU through InappManager.
/// </summary>
internal class InappButton : ExtMonoBeh
{
    [SerializeField]
    private string _sku;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        InappManager.Instance.Buy(_sku);
    }
}
