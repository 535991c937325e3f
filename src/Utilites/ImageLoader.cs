using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utilites
{
    public static class ImageLoader
    {
        /// <summary>
        /// Downloads the image at the URL into the Image, then calls back with its sprite. A failed
        /// download leaves the Image as it is and does not call back.
        /// </summary>
        public static IEnumerator HTTPLoadImage(Image image, string url, Action<Sprite> onLoaded = null)
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("ImageLoader: " + url + ": " + www.error);
                yield break;
            }
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            if (image) image.sprite = sprite;
            if (onLoaded != null) onLoaded(sprite);
        }
    }
}
