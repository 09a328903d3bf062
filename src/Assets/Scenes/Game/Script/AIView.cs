using Assets.Scenes.Core.Script.Utils;
using HalliGalli.GameScript;
using System.Linq;
using UnityEngine;

namespace Assets.Scenes.Game.Script
{
    /// <summary>
    /// This class handles the visuals of the AIs its hands.
    /// </summary>
    public class AIView : MonoBehaviour
    {
        #region ViewVariables

        public const float DEPTH = 2;

        #endregion ViewVariables
        #region Prefabs

        private GameObject handVisualPrefabInstance;

        #endregion Prefabs
        #region Variables

        /// <summary>
        /// Stays -1 until Init runs; the pile lookups in SetPosition need a valid ID.
        /// </summary>
        private int playerID = -1;
        private Vector3 startPos;

		/// <summary>
		/// Property which returns the ID.
		/// </summary>
        public int PlayerID { get { return playerID; } }

        #endregion Variables

        #region Built-in functions

		/// <summary>
		/// Function which handles the startup.
		/// </summary>
		/// <param name="pHandVisualPrefab">The hand visual prefab.</param>
		/// <param name="pPlayerID">The identifier.</param>
        public void Init(GameObject pHandVisualPrefab, int pPlayerID)
        {
            playerID = pPlayerID;

            // Places the hand 10% of the way from the player's pile toward the table centre, at
            // the fixed hand depth.
            startPos = Vector3.Lerp(new Vector3(CardsView.playingPilePositions[playerID].x, DEPTH, CardsView.playingPilePositions[playerID].z), new Vector3(0, DEPTH, 0), 0.1f);

            Quaternion rot = CardsView.playingPileRotations[playerID];
            // Turns the hand 90 degrees about the vertical axis relative to the pile so it faces
            // the centre.
            rot = Quaternion.Euler(
                new Vector3(rot.eulerAngles.x, rot.eulerAngles.y + 90, rot.eulerAngles.z));

            handVisualPrefabInstance = (GameObject)Instantiate(pHandVisualPrefab, startPos, rot);
            handVisualPrefabInstance.transform.parent = gameObject.transform;
        }
        #endregion Built-in functions
        #region Public Functions

        /// <summary>
        /// Removes the AI from the screen.
        /// </summary>
        public void RemoveFromStage()
        {
            Destroy();
        }

        private void Destroy()
        {
            if (handVisualPrefabInstance)
            {
                Destroy(handVisualPrefabInstance);
            }

            Destroy(gameObject);
        }

        #region Visuals functions

        /// <summary>
        /// Sets the AI's visual position.
        /// </summary>
        /// <param name="pPosition">The desired location.</param>
        /// <param name="pPosCor">The position correction.</param>
        public void SetPosition(Vector3 pPosition, PositionCorrection pPosCor)
        {
            switch (pPosCor)
            {
                case PositionCorrection.None:
                    handVisualPrefabInstance.transform.position = new Vector3(pPosition.x, DEPTH, pPosition.z);
                    break;
                case PositionCorrection.StartPosition:
                case PositionCorrection.DiscardACard:
                    handVisualPrefabInstance.transform.position = Vector3.Lerp(new Vector3(pPosition.x, DEPTH, pPosition.z), new Vector3(0, DEPTH, 0), 0.1f);
                    break;
                case PositionCorrection.HittingTheBell:
                    // Ignores pPosition: the hand goes to a fixed point 15% of the way from the
                    // centre toward this player's pile.
                    handVisualPrefabInstance.transform.position = Vector3.Lerp(new Vector3(0, DEPTH, 0), CardsView.playingPilePositions[playerID], 0.15f);
                    break;
                case PositionCorrection.ClaimingTheBell:
                    // Leaves 10% toward the player's own pile so the hand stays slightly offset on
                    // its way back.
                    handVisualPrefabInstance.transform.position = Vector3.Lerp(new Vector3(pPosition.x, DEPTH, pPosition.z), CardsView.playingPilePositions[playerID], 0.1f);
                    break;
            }
        }

        /// <summary>
        /// Sets the to start position.
        /// </summary>
		public void SetToStartPosition()
        {
            // Tweens a Vector3 on this object and feeds each step through SetPosition without a
            // correction, since startPos already holds the 10% start correction.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", handVisualPrefabInstance.transform.position,
                    "to", startPos,
                    "time", .25f,
                    "easetype", "easeout",
                    "onupdatetarget", gameObject,
                    "onupdate", "UpdateMovingToStartPosition")
            );
        }
        
        /// <summary>
        /// Called by name from iTween's onupdate; renaming it breaks the tween without a compile
        /// error.
        /// </summary>
        void UpdateMovingToStartPosition(Vector3 pPosition)
        {
            SetPosition(pPosition, PositionCorrection.None);
        }

        /// <summary>
        /// Hides the hand.
        /// </summary>
        public void Hide()
        {
            handVisualPrefabInstance.SetActive(false);
        }

        /// <summary>
        /// Shows the hand.
        /// </summary>
        public void Show()
        {
            handVisualPrefabInstance.SetActive(true);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Shows first so the hand is visible while it moves back.
            Show();
            SetToStartPosition();
        }
        #endregion Visuals functions
        #endregion Public Functions
    }
}
