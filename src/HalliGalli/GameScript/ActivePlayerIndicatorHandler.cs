/*
 * Builds one light-beam indicator per seat from a prefab, each set slightly toward the table
 * centre from its playing pile. Each indicator has three named children, pulse glow, sparkles and
 * a swipe particle system, found with transform.Find. Visibility is switched by enabling their
 * renderers and by starting, or stopping and clearing, the swipe particles. Pausing and unpausing
 * only halts or resumes the particle systems and leaves visibility alone. Init must run first;
 * list index i is player index i.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace HalliGalli.GameScript
{
    /// <summary>
    /// This Class takes care of drawing colored light beams on the table which indicate which player is the active player.
    /// </summary>
	public class ActivePlayerIndicatorHandler : MonoBehaviour
	{
        /// <summary>
        /// These must match the child object names in the prefab. If Find returns null, the calls
        /// that follow throw NullReferenceException.
        /// </summary>
        public const string SWIPE_INDICATOR = "Particles_SwipeIndicator";
        public const string SPARKLES = "Sparkles";
        public const string PULSE_GLOW = "PulseGlow";

        /// <summary>
        /// A world-space offset added to the swipe indicator's z position after placement.
        /// </summary>
        const float UI_CAMERA_CORRECTION = 20;

        public GameObject activePlayerIndicatorPrefab;
        public List<GameObject> activePlayerIndicators = new List<GameObject>();

        #region Builtin functions

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="pPlayingPilePositions">Positions of the playing piles.</param>
        /// <param name="pPlayingPileRotations">Rotations of the playing piles.</param>
        /// <param name="pDepth">The depth.</param>
        public void Init(List<Vector3> pPlayingPilePositions, List<Quaternion> pPlayingPileRotations, float pDepth)
        {
            activePlayerIndicators = new List<GameObject>();
            // Always creates exactly four indicators, so both pile lists need at least four
            // entries.
            for (int i = 0; i < 4; i++)
            {
                activePlayerIndicators.Add((GameObject)Instantiate(activePlayerIndicatorPrefab));
                activePlayerIndicators[i].transform.parent = gameObject.transform;
                activePlayerIndicators[i].name = "ActivePlayerIndicator_P" + (i + 1).ToString();
                // Moves 13% of the way from the pile toward the origin. Example: pile (10, 0, -20)
                // gives (8.7, 0, -17.4), and y is then replaced by pDepth.
                Vector3 cardPos = Vector3.Lerp(pPlayingPilePositions[i], Vector3.zero, 0.13f);
                activePlayerIndicators[i].transform.position = new Vector3(cardPos.x, pDepth, cardPos.z);

                // The swipe effect's yaw is the pile's yaw minus 90 degrees.
                activePlayerIndicators[i].transform.Find(SWIPE_INDICATOR).rotation = Quaternion.Euler(pPlayingPileRotations[i].eulerAngles.x, pPlayingPileRotations[i].eulerAngles.y - 90, pPlayingPileRotations[i].eulerAngles.z);
                activePlayerIndicators[i].transform.Find(SWIPE_INDICATOR).transform.position = new Vector3(activePlayerIndicators[i].transform.Find(SWIPE_INDICATOR).transform.position.x, activePlayerIndicators[i].transform.Find(SWIPE_INDICATOR).transform.position.y, activePlayerIndicators[i].transform.Find(SWIPE_INDICATOR).transform.position.z + UI_CAMERA_CORRECTION);
            }
        }
        #endregion Builtin functions

        #region Public Functions

        /// <summary>
        /// Shows the active player indicator.
        /// </summary>
        /// <param name="pPlayerIndex">Index of the player.</param>
        public void ShowActivePlayerIndicator(int pPlayerIndex)
        {
            // An index outside 0 to 3 matches no indicator, so this call hides them all.
            for (int activePlayerIndicatorIndex = 0; activePlayerIndicatorIndex < activePlayerIndicators.Count; activePlayerIndicatorIndex++)
            {
                if (pPlayerIndex == activePlayerIndicatorIndex)
                {
                    SetActivePlayerIndicatorVisibility(activePlayerIndicatorIndex, true);
                }
                else
                {
                    SetActivePlayerIndicatorVisibility(activePlayerIndicatorIndex, false);
                }
            }
        }

        /// <summary>
        /// Hides all active player indicators.
        /// </summary>
        public void HideAllActivePlayerIndicators()
        {
            for (int activePlayerIndicatorIndex = 0; activePlayerIndicatorIndex < activePlayerIndicators.Count; activePlayerIndicatorIndex++)
            {
                SetActivePlayerIndicatorVisibility(activePlayerIndicatorIndex, false);
            }
        }

        /// <summary>
        /// Shows the active player indicators.
        /// </summary>
        /// <param name="pActivePlayers">The active players array.</param>
        public void ShowActivePlayerIndicators(bool[] pActivePlayers)
        {
            // pActivePlayers needs at least as many entries as there are indicators, or the
            // indexing throws.
            for (int activePlayerIndicatorIndex = 0; activePlayerIndicatorIndex < activePlayerIndicators.Count; activePlayerIndicatorIndex++)
            {
                if (pActivePlayers[activePlayerIndicatorIndex])
                {
                    SetActivePlayerIndicatorVisibility(activePlayerIndicatorIndex, true);
                }
                else
                {
                    SetActivePlayerIndicatorVisibility(activePlayerIndicatorIndex, false);
                }
            }
        }

        /// <summary>
        /// Pauses the active player indicators (halts particle systems).
        /// </summary>
        public void PauseActivePlayerIndicators()
        {
            // Pauses every indicator, hidden ones included. Their renderer state is unchanged.
            foreach (GameObject activePlayerIndicator in activePlayerIndicators)
            {
                activePlayerIndicator.transform.Find(PULSE_GLOW).GetComponent<ParticleSystem>().Pause();
                activePlayerIndicator.transform.Find(SPARKLES).GetComponent<ParticleSystem>().Pause();
                activePlayerIndicator.transform.Find(SWIPE_INDICATOR).GetComponent<ParticleSystem>().Pause();
            }
        }

        /// <summary>
        /// Resumes the active player indicators (continoues particle systems.
        /// </summary>
        public void UnPauseActivePlayerIndicators()
        {
            foreach (GameObject activePlayerIndicator in activePlayerIndicators)
            {
                activePlayerIndicator.transform.Find(PULSE_GLOW).GetComponent<ParticleSystem>().Play();
                activePlayerIndicator.transform.Find(SPARKLES).GetComponent<ParticleSystem>().Play();
                // The swipe system restarts only if it was paused, so a hidden indicator whose
                // swipe was stopped stays stopped. Glow and sparkles are always played.
                if (activePlayerIndicator.transform.Find(SWIPE_INDICATOR).GetComponent<ParticleSystem>().isPaused)
                {
                    activePlayerIndicator.transform.Find(SWIPE_INDICATOR).GetComponent<ParticleSystem>().Play();
                }
            }
        }

        #endregion Public Functions

        #region Private functions
        private void SetActivePlayerIndicatorVisibility(int pPlayerIndex, bool pVisible)
        {
            activePlayerIndicators[pPlayerIndex].transform.Find(PULSE_GLOW).renderer.enabled = pVisible;
            activePlayerIndicators[pPlayerIndex].transform.Find(SPARKLES).renderer.enabled = pVisible;
            activePlayerIndicators[pPlayerIndex].transform.Find(SWIPE_INDICATOR).renderer.enabled = pVisible;
            // Showing restarts swipe emission. Hiding stops it and clears live particles, so none
            // linger when the indicator is shown again.
            if (pVisible)
            {
                activePlayerIndicators[pPlayerIndex].transform.Find(SWIPE_INDICATOR).particleSystem.Play();
            }
            else
            {
                activePlayerIndicators[pPlayerIndex].transform.Find(SWIPE_INDICATOR).particleSystem.Stop();
                activePlayerIndicators[pPlayerIndex].transform.Find(SWIPE_INDICATOR).particleSystem.Clear();
            }
        }

        #endregion Private functions
    }
}
