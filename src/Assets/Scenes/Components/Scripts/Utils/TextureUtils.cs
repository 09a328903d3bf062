using UnityEngine;

namespace Assets.Scenes.Components.Scripts.Utils
{
    /// <summary>
    /// Sizing helpers for NGUI textures.
    /// </summary>
    public static class TextureUtils
    {
        public enum ResizeMethod
        {
            /// <summary> Largest size with the texture's own aspect ratio that fits the box </summary>
            Fit
        }

        #region Public Functions
        /// <summary>
        /// Sets pTexture's width and height from its mainTexture and pSize (Fit is the only
        /// method). For example a 400 x 200 texture in an 800 x 800 box becomes 800 x 400.
        /// </summary>
        public static void Resize(UITexture pTexture, Vector2 pSize, ResizeMethod pMethod)
        {
            Texture lTexture = pTexture.mainTexture;
            float lScale = Mathf.Min(pSize.x / lTexture.width, pSize.y / lTexture.height);
            pTexture.width = Mathf.RoundToInt(lTexture.width * lScale);
            pTexture.height = Mathf.RoundToInt(lTexture.height * lScale);
        }
        #endregion
    }
}
