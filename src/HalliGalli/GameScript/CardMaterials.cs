/*
 * Holds the scene's card materials: a back, four colour sets A to D each numbered 1 to 5, and two
 * empty-stack materials. Awake publishes the component through the static Instance so other
 * scripts can reach them directly.
 */
using UnityEngine;

namespace HalliGalli.GameScript
{
	public class CardMaterials : MonoBehaviour
	{
		/// <summary>
		/// Null until an instance wakes; the last instance to run Awake replaces any earlier one.
		/// </summary>
		public static CardMaterials Instance { get; private set; }

		public Material back = null;
		
		//Color A
		public Material A1 = null;
		public Material A2 = null;
		public Material A3 = null;
		public Material A4 = null;
		public Material A5 = null;
		
		//Color B
		public Material B1 = null;
		public Material B2 = null;
		public Material B3 = null;
		public Material B4 = null;
		public Material B5 = null;
		
		//Color C
		public Material C1 = null;
		public Material C2 = null;
		public Material C3 = null;
		public Material C4 = null;
		public Material C5 = null;
		
		//Color D
		public Material D1 = null;
		public Material D2 = null;
		public Material D3 = null;
		public Material D4 = null;
		public Material D5 = null;

		public Material EmptyCardStack_Default = null;
		public Material EmptyCardStack_GameOver = null;

		// Use this for initialization
		void Awake()
		{
			Instance = this;
		}
	}
}
