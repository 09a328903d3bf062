using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scenes.Game.Script
{
    /// <summary>
    /// This class handles the visuals of all the AIs taken together.
    /// </summary>
    public class AIsView : MonoBehaviour
    {
        #region Variables

        private int playerID;
        public GameObject handVisualPrefab;
        public List<AIView> aiViews;           //mainly for input callbacks, can hold stuff lightly like positions and references
        #endregion Variables

        #region Static

        public static AIsView Instance
        {
            get;
            private set;
        }
        #endregion Static

        #region Built-in functions

        /// <summary>
        /// Initializes the aisView.
        /// </summary>
        /// <param name="pActiveAIs">The p active ais.</param>
        public void Init(List<int> pActiveAIs)
        {
            // A repeated Init makes a new list without removing the earlier hand objects.
            aiViews = new List<AIView>();

            //Make an object per active AI to 'hold' the AI data
            for (int i = 0; i < pActiveAIs.Count; i++)
            {
                GameObject aiGameObj = new GameObject();
                aiGameObj.AddComponent<AIView>();
                // The name uses the player ID as passed, not the list index.
                aiGameObj.name = "Hand P" + pActiveAIs[i];
                aiGameObj.transform.parent = gameObject.transform;
                aiViews.Add(aiGameObj.GetComponent<AIView>());
                // Init is called right after AddComponent; Awake of AIView has run but the hand
                // does not exist until here.
                aiViews[aiViews.Count - 1].Init(handVisualPrefab, pActiveAIs[i]);
                aiViews[aiViews.Count - 1].transform.parent = gameObject.transform;
            }
        }

        void Awake()
        {
            // The last AIsView to wake becomes Instance; a second one replaces the first.
            Instance = this;
        }
        #endregion Built-in functions

        #region Public Functions

        /// <summary>
        /// Hides the hand visual with the appropriate playerID.
        /// </summary>
        /// <param name="pPlayerID">The playerID of the hand to hide.</param>
        public void HideHand(int pPlayerID)
        {
            // Only the first hand with this ID is hidden; an ID with no view does nothing.
            for (int aiIndex = 0; aiIndex < aiViews.Count; aiIndex++)
            {
                if (aiViews[aiIndex].PlayerID == pPlayerID)
                {
                    aiViews[aiIndex].Hide();
                    break;
                }
            }
        }

        /// <summary>
        /// Shows all the AIs.
        /// </summary>
        public void ShowAIs()
        {
            foreach (AIView aiView in aiViews)
            {
                aiView.Show();
            }
        }
        
        /// <summary>
        /// Resets all the AIs.
        /// </summary>
        public void ResetAIs()
        {
            foreach (AIView aiView in aiViews)
            {
                aiView.Reset();
            }
        }

        #endregion Public Functions
    }
}
