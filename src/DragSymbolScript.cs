/*
 * An empty MonoBehaviour: attaching it adds a component with no behavior.
 */
using UnityEngine;

public class DragSymbolScript : MonoBehaviour
{
	
	
}
