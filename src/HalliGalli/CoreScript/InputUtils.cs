/*
 * Toggles the enabled flag of every Collider on a GameObject and its descendants, which stops or
 * restores physics and raycast hits against them. SetInput takes the state as a flag, so one call
 * can do what either fixed helper does.
 */
using UnityEngine;


namespace HalliGalli.CoreScript
{
	public class InputUtils
	{
		public InputUtils()
		{
		}

        public static void DisableInput( GameObject go )
        {
            // GetComponentsInChildren includes the object itself but by default skips inactive
            // children, so colliders under inactive objects keep their current state.
            Collider[] colliders = go.GetComponentsInChildren<Collider>();

            foreach ( Collider collider in colliders )
            {
                collider.enabled = false;
            }
        }

        public static void EnableInput(GameObject go)
        {
            Collider[] colliders = go.GetComponentsInChildren<Collider>();

            foreach (Collider collider in colliders)
            {
                collider.enabled = true;
            }
        }

        public static void SetInput(GameObject go, bool inputEnabled)
        {
            Collider[] colliders = go.GetComponentsInChildren<Collider>();

            foreach (Collider collider in colliders)
            {
                collider.enabled = inputEnabled;
            }
        }
    }
}
