using UnityEngine;
using System.Collections.Generic;

namespace HalliGalli.MenuScript
{
	/// <summary>
	/// A button label that opens a list of items below it. Clicking an item selects it, shows it on
	/// the button label, closes the list and raises OnValueChange.
	/// </summary>
	public class Dropdown : MonoBehaviour
	{
		#region event
		public delegate void DropdownOpenedHandler();
		public event DropdownOpenedHandler onDropdownOpened;

		public delegate void ValueChangeHandler(string value);
		public event ValueChangeHandler OnValueChange;
		#endregion event

		/// <summary>
		/// One entry of the list: its value (a language key when localized) and its label.
		/// </summary>
		public class DropdownItem
		{
			public DropdownItem(string pText, UILabel pLabel)
			{
				Text = pText;
				Label = pLabel;
			}

			public string Text {get; private set;}
			public UILabel Label {get; private set;}
		}

		#region variables
		/// <summary> Vertical distance between the button and each item below it </summary>
		const float ITEM_HEIGHT = 40f;
		/// <summary> Extra collider width around an item's text </summary>
		const float ITEM_MARGIN = 20f;
		/// <summary> Items lie a little nearer the camera than the widgets they cover </summary>
		const float ITEM_Z = -1f;

		/// <summary> Shows the selected value; clicking its object opens or closes the list </summary>
		public UILabel buttonLabel;

		/// <summary> How the items are ordered when added </summary>
		public SortUtils.SortMethod sortMethod = SortUtils.SortMethod.None;

		List<DropdownItem> items = new List<DropdownItem>();
		int selectedIndex = -1;
		bool isOpen;
		#endregion variables

		#region properties
		public List<DropdownItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Index of the selected item, -1 for none. Setting it shows the item on the button label.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = value;
				buttonLabel.text = items[value].Text;
			}
		}

		/// <summary>
		/// Text of the selected item; setting it selects the item with that text.
		/// </summary>
		public string SelectedValue
		{
			get { return items[selectedIndex].Text; }
			set { SelectedIndex = items.FindIndex(delegate(DropdownItem pItem) { return pItem.Text == value; }); }
		}
		#endregion properties

		#region unity methods
		void Awake()
		{
			UIEventListener.Get(buttonLabel.gameObject).onClick += OnButtonClick;
		}
		#endregion unity methods

		#region methods
		/// <summary>
		/// Adds one item; with pLocalize pText is a language key shown in the current language.
		/// </summary>
		public void AddItem(string pText, bool pLocalize)
		{
			items.Add(CreateItem(pText, pLocalize));
			Sort();
		}

		public void AddList(List<string> pTexts, bool pLocalize)
		{
			foreach (string lText in pTexts)
			{
				items.Add(CreateItem(lText, pLocalize));
			}
			Sort();
		}

		public void SetItemFont(int pIndex, UIFont pFont)
		{
			items[pIndex].Label.font = pFont;
		}

		/// <summary>
		/// Hides the list.
		/// </summary>
		public void Close()
		{
			isOpen = false;
			foreach (DropdownItem lItem in items)
			{
				lItem.Label.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Raises onDropdownOpened first (its listeners may close every dropdown), then shows the list.
		/// </summary>
		void Open()
		{
			if (onDropdownOpened != null)
			{
				onDropdownOpened();
			}
			isOpen = true;
			// Items are stacked below the button label, first item on top, each with a collider
			// as wide as the text it shows now (a localized text may have changed).
			Vector3 lTop = transform.InverseTransformPoint(buttonLabel.transform.position);
			for (int i = 0; i < items.Count; i++)
			{
				UILabel lLabel = items[i].Label;
				lLabel.transform.localPosition = new Vector3(lTop.x, lTop.y - (i + 1) * ITEM_HEIGHT, ITEM_Z);
				lLabel.GetComponent<BoxCollider>().size = new Vector3(lLabel.width + ITEM_MARGIN, ITEM_HEIGHT, 0f);
				lLabel.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// An item is a label with a collider under the dropdown, hidden while the list is closed.
		/// </summary>
		DropdownItem CreateItem(string pText, bool pLocalize)
		{
			GameObject lObject = new GameObject(pText);
			lObject.transform.parent = transform;
			lObject.transform.localScale = Vector3.one;
			UILabel lLabel = lObject.AddComponent<UILabel>();
			lLabel.font = buttonLabel.font;
			// The key is the label's text, which the LocalizeWidget shows in the current language.
			lLabel.text = pText;
			if (pLocalize)
			{
				lObject.AddComponent<LocalizeWidget>();
			}
			lObject.AddComponent<BoxCollider>();
			UIEventListener.Get(lObject).onClick += OnItemClick;
			lObject.SetActive(false);
			return new DropdownItem(pText, lLabel);
		}

		/// <summary>
		/// Orders the items by sortMethod (items are added before one is selected).
		/// </summary>
		void Sort()
		{
			SortUtils.Sort(items, sortMethod, delegate(DropdownItem pItem) { return pItem.Label.text; });
		}
		#endregion methods

		#region methods - triggers
		void OnButtonClick(GameObject pGameObject)
		{
			if (isOpen)
			{
				Close();
			}
			else
			{
				Open();
			}
		}

		void OnItemClick(GameObject pGameObject)
		{
			int lIndex = items.FindIndex(delegate(DropdownItem pItem) { return pItem.Label.gameObject == pGameObject; });
			SelectedIndex = lIndex;
			Close();
			if (OnValueChange != null)
			{
				OnValueChange(items[lIndex].Text);
			}
		}
		#endregion
	}
}
