/*
 * Holds another game's name, link and icon. The coroutine downloads an image and, on success,
 * makes it a sprite pivoted at its centre.
 */
using System.Collections;
using UnityEngine;

class OtherGame
{
    public Sprite Icon;

    public string Url;
    public string Name;

    public IEnumerator LoadPictureEnumerator(string url)
    {
        url = Helper.RemoveAll(url, '\\');
        Helper.Log(url);

        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            if (texture != null)
            {
                Icon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }
        // Disposed on both paths. On error or a null texture, Icon keeps its previous value.
        www.Dispose();
    }
}
