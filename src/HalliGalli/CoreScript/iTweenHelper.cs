using UnityEngine;
using System.Collections;

namespace HalliGalli.CoreScript
{
    /*
     * This class contains methods for making iTween easyer to control.
     */
    public class iTweenHelper
    {
        // Constants
        public const string TARGET = "target";
        public const string NULL = "null";
        public const string SPLITTER = "|";

        // Public Methods
        /*
         * Removes all Tweens that have missing targets (the destination GameObject is destroyed) and pauses all other iTweens.
         */
        public static void Pause()
        {
            // Removing dead tweens first keeps iTween from working on targets that no longer
            // exist.
            CleanUpTweens();
            iTween.Pause();
        }

        /*
         * Removes all Tweens that have missing targets (the destination GameObject is destroyed) and resumes all other iTweens.
         */
        public static void Resume()
        {
            CleanUpTweens();
            iTween.Resume();
        }

        /*
         * Removes all Tweens that have missing targets (the destination GameObject is destroyed) and stops all other iTweens.
         */
        public static void Stop()
        {
            CleanUpTweens();
            iTween.Stop();
        }

        
        /*
         * Removes all Tweens that have missing targets because they were destroyed.
         */
        public static void CleanUpTweens()
        {
            // Walks backwards so RemoveAt does not shift the entries still to be visited.
            for(int i = iTween.tweens.Count - 1; i >= 0; i--)
            {
                Hashtable currentTween = iTween.tweens[i];

                // Unity's overloaded equality makes a destroyed GameObject compare equal to null,
                // so destroyed targets are caught as well as missing ones.
                GameObject target = (GameObject)currentTween[TARGET];

                if(target == null)
                {
                    iTween.tweens.RemoveAt(i);
                }
            }
        }
    }
}
