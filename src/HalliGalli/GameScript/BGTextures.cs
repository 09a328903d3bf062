/*
 * A scene component holding editor-assigned background corner textures: four corners each for four
 * colours, for no player and for game over, plus a debug fill texture. The last instance to wake
 * is exposed through the static Instance.
 */
using UnityEngine;

namespace HalliGalli.GameScript
{
	public class BGTextures : MonoBehaviour
    {
        /*
TL = top left
TR = top right
BL = bottom left
BR = bottom right
*/
        public Texture2D TL_Red;
        public Texture2D TR_Red;
        public Texture2D BR_Red;
        public Texture2D BL_Red;

        public Texture2D TL_Blue;
        public Texture2D TR_Blue;
        public Texture2D BR_Blue;
        public Texture2D BL_Blue;

        public Texture2D TL_Purple;
        public Texture2D TR_Purple;
        public Texture2D BR_Purple;
        public Texture2D BL_Purple;

        public Texture2D TL_Green;
        public Texture2D TR_Green;
        public Texture2D BR_Green;
        public Texture2D BL_Green;

        public Texture2D TL_NoPlayer;
        public Texture2D TR_NoPlayer;
        public Texture2D BR_NoPlayer;
        public Texture2D BL_NoPlayer;
        
        public Texture2D TL_GameOver;
        public Texture2D TR_GameOver;
        public Texture2D BR_GameOver;
        public Texture2D BL_GameOver;

        public Texture2D debugFillTex;

        /// <summary>
        /// Set in Awake. It is null before any instance wakes, and a later instance replaces an
        /// earlier one.
        /// </summary>
        public static BGTextures Instance
        {
			get;
            private set;
        }

        void Awake()
        {
			Instance = this;
        }
    }
}
