// Stand-in for TouchScript: the on-screen touch visualiser; here only a component whose enabled flag is set.
using UnityEngine;

namespace TouchScript.Debugging
{
	public class TouchDebugger : MonoBehaviour
	{
	}
}
