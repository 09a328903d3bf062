using System;
using UnityEngine;

namespace HalliGalli.MenuScript{
    /// <summary>
    /// Horizontal slider whose value is clamped to valueRange. One of two icons beside it is shown
    /// depending on whether the value is zero.
    /// </summary>
    public class NoLabelSlider : MonoBehaviour
    {

        #region variables

        /// <summary> The progressbar filler </summary>
        public UISprite filler;

        /// <summary> The progressbar background </summary>
        public UISprite background;

        /// <summary> The slider handler </summary>
        public UISprite dragger;

        /// <summary> This is the disabled icon </summary>
        public UISprite iconDisabled;

        /// <summary> This is the enabled icon </summary>
        public UISprite iconEnabled;
		 
        /// <summary> The slider minimum and maximum values </summary>
        public Vector2 valueRange;

        /// <summary> The root of the NGUI interface </summary>
        private UIRoot root;

        /// <summary> Percentage </summary>
        public float percentage;

        /// <summary> Percentage width </summary>
        public float percentageWidth;

        /// <summary> The current value of the slider </summary>
        public float currentValue;

        #endregion variables

        #region event
        
        public event EventHandler<ValueChangedEventArgs> OnValueChanged;

        #endregion event

        #region properties

        /// <summary>
        /// Get / Set value range
        /// </summary>
        public Vector2 ValueRange
        {
            get
            {
                return valueRange;
            }
            set
            {
                valueRange = value;
                // Reapplies the current value so it is clamped to the new range, the bar is
                // redrawn and OnValueChanged fires.
                CurrentValue = currentValue;
            }
        }

        /// <summary>
        /// Get / Set the progress bar percentage value
        /// </summary>
        public float Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                // Goes through CurrentValue, so the result is clamped and the event fires. With
                // range (0,10), 0.25 gives 2.5.
                CurrentValue = valueRange.x + value * (valueRange.y - valueRange.x);
            }
        }

        /// <summary>
        /// The progress bar value
        /// </summary>
        public float CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;

                // Comparisons with NaN are always false, so NaN needs its own check to fall back
                // to the minimum.
                if (currentValue < valueRange.x || float.IsNaN(currentValue))
                {
                    currentValue = valueRange.x;
                }
                if (currentValue > valueRange.y)
                {
                    currentValue = valueRange.y;
                }

                // With range (0,10), a value of 4 gives 0.4. With an empty range (0,0) this is
                // 0/0, which is NaN and is turned into 0 below.
                percentage = (currentValue - valueRange.x) / (valueRange.y - valueRange.x);

                if (float.IsNaN(percentage))
                {
                    percentage = 0;
                }

                // With percentage 0.4 and a background width of 200, this gives 80.
                percentageWidth = background.width * percentage;

                UpdatePercentage();

                // Fires on every assignment, even when the value did not change, including the one
                // in Awake.
                DispatchOnValueChanged(currentValue);
            }
        }

        #endregion properties

        #region unity methods
        /// <summary>
        /// This function is called when the object awakens in case y object like a MonoBehaviour has Awake-function, o is Slider, so this is the first method in the
        /// top executed by the computer, then objets with Start-function are executed and then Update-function 
        /// </summary>
        private void Awake()
        {
            // If a dragger exists, add the drag event listener.
            if (dragger)
            {
                // Each sprite that is present needs a UIEventListener, or GetComponent returns
                // null and this line throws.
                dragger.GetComponent<UIEventListener>().onDrag += OnDraggerDrag;
            }

            // If the positive icon exists, add the press event listener.
            if (iconEnabled)
            {
                iconEnabled.GetComponent<UIEventListener>().onPress += OnIconEnabledPress;
            }

            // If the negative icon exists, add the press event listener.
            if (iconDisabled)
            {
                iconDisabled.GetComponent<UIEventListener>().onPress += OnIconDisabledPress;
            }

            // Find the UI root in the parents.
            root = NGUITools.FindInParents<UIRoot>(gameObject);

            // Make sure the current value has been initialized.
            CurrentValue = currentValue;
        }
        #endregion unity methods

        #region methods

        /// <summary>
        /// Updates the progress bar percentage value
        /// </summary>
        private void UpdatePercentage()
        {
            // Set the filler width to the size of the progress bar.
            filler.width = (int)(percentage * background.width);

            // If the progress value is showing, activate it, else deactivate it.
            filler.gameObject.SetActive(filler.width > filler.minWidth);

            // If the dragger is visible, then update it with the percentage.
            if (dragger)
            {
                // The dragger's x is clamped to a quarter of its own width from each end; width/4
                // is integer division. With a background of 200 and a dragger of 40, x stays
                // within 10 to 190.
                dragger.transform.localPosition = new Vector3(Math.Max(Math.Min(percentage * background.width, background.width - dragger.width / 4), dragger.width / 4), 0f, 0f);
            }

            // If there is an icon for the maximum position, update it.
            if (iconEnabled)
            {
                // Both icons sit at the same spot left of the bar, and only one is active at a
                // time: the enabled icon while the value is non-zero, the disabled icon at zero.
                // Pressing one switches to the other.
                iconEnabled.transform.localPosition = new Vector3(-iconEnabled.width / 2 - (dragger ? dragger.width / 2 : 20), 0f, 0f);
                iconEnabled.gameObject.SetActive(percentage != 0f);
            }

            // If there is an icon for the minimum position, update it.
            if (iconDisabled)
            {
                iconDisabled.transform.localPosition = new Vector3(-iconDisabled.width / 2 - (dragger ? dragger.width / 2 : 20), 0f, 0f);
                iconDisabled.gameObject.SetActive(percentage == 0f);
            }
        }

        #endregion methods

        #region methods - triggers

        /// <summary>
        /// On dragger drag event.
        /// </summary>
        /// <param name="inputControl">Actual GameObject</param>
        /// <param name="delta">Vector</param>
        private void OnDraggerDrag(GameObject inputControl, Vector2 delta)
        {
            // Update the width of progress bar.
            percentageWidth += delta.x * root.pixelSizeAdjustment;

            //Update the percentage with the progress bar width.
            Percentage = percentageWidth / background.width;
        }

        /// <summary>
        /// On positive icon pressed, we have to put the progressbar to its minimum value
        /// </summary>
        /// <param name="inputControl">Actual GameObject</param>
        /// <param name="value">Pressed or not</param>
        private void OnIconEnabledPress(GameObject inputControl, bool value)
        {
            // If it is pressed.
            if (value)
            {
                // The enabled icon is only visible when the value is non-zero, so pressing it
                // turns the slider off.
                CurrentValue = valueRange.x;
            }
        }

        /// <summary>
        /// On negative icon pressed, we have to put the progressbar to its maximum value
        /// </summary>
        /// <param name="inputControl">Actual GameObject</param>
        /// <param name="value">Pressed or not</param>
        private void OnIconDisabledPress(GameObject inputControl, bool value)
        {
            // If it is pressed.
            if (value)
            { 
                // The disabled icon is only visible at zero, so pressing it turns the slider fully
                // on.
                CurrentValue = valueRange.y;
            }
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Dispatches the on value changed event
        /// </summary>
        /// <param name="value">Actual progress bar value</param>
        protected void DispatchOnValueChanged(float value)
        {
            // Dispatch the event to any listeners.
            EventHandler<ValueChangedEventArgs> onValueChanged = OnValueChanged;

            if (onValueChanged != null)
            {
                ValueChangedEventArgs eventData = new ValueChangedEventArgs();

                eventData.CurrentValue = value;

                onValueChanged(this, eventData);
            }
        }
        #endregion
    }
}

/// <summary>
/// Carries the slider value after clamping to valueRange.
/// </summary>
public class ValueChangedEventArgs : EventArgs
{
    public ValueChangedEventArgs()
    {
    }

    public float CurrentValue {get;set;}
}
