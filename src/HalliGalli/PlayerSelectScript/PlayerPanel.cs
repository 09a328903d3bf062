/*
 * Runs one player's panel on the player-select screen. Start finds the child widgets by name,
 * hides the selection views, cancel button, AI levels and color buttons, and wires clicks, raw
 * touches and the shared model's color event. Touches on the human join and cancel buttons are
 * followed by touch id, so a press that ends off its button does nothing. Choosing human or
 * computer writes a type and color into the shared PlayersModel entry at playerID - 1, tints the
 * panel and assigns a background, and cancelling reverses that. Each panel listens for color
 * changes so colors taken by others are disabled.
 */
using UnityEngine;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using TouchScript.Gestures.Simple;

namespace HalliGalli.PlayerSelectScript
{
    public class PlayerPanel : MonoBehaviour
    {

        /// <summary>
        /// One-based player number: each model access uses players[playerID - 1], so it must be 1
        /// or more and within the model's player list. It is also the toggle group of this panel's
        /// AI level toggles.
        /// </summary>
        public int playerID;

        /// <summary>
        /// Child objects found by name in Start; they stay null until Start has run, so Pause,
        /// Unpause and every handler rely on Start having run first.
        /// </summary>
        private GameObject selectionHuman;
        private GameObject selectionComputer;
        private GameObject CancelButton;
        private GameObject colorRed;
        private GameObject colorGreen;
        private GameObject colorBlue;
        private GameObject colorPurple;
        private GameObject PlayerColorSelected;
        private GameObject backPanel;
        private GameObject HumanPlayer;
        private GameObject ComputerPlayer;
        private GameObject AILevel1;
        private GameObject AILevel2;
        private GameObject AILevel3;
        private GameObject personalSunburst;

        /// <summary>
        /// Added in Start to report raw touch points for this object; OnDestroy unsubscribes and
        /// destroys it.
        /// </summary>
        public MetaGesture theTouchGesture;

        /// <summary>
        /// Id of the single touch followed from began through ended, or -1 when none is. It is set
        /// only when a touch begins on the human or cancel button.
        /// </summary>
        private int firstTouchID = -1;

        void Start()
        {
            this.selectionHuman = this.transform.Search("SelectionHuman").gameObject;
            this.selectionComputer = this.transform.Search("SelectionComputer").gameObject;
            // The cancel button is looked up inside SelectionHuman, so it must be a child of that
            // object.
            this.CancelButton = this.transform.Search("SelectionHuman").Search("CancelButton").gameObject;
            this.colorRed = this.transform.Search("PlayerColorRed").gameObject;
            this.colorGreen = this.transform.Search("PlayerColorGreen").gameObject;
            this.colorBlue = this.transform.Search("PlayerColorBlue").gameObject;
            this.colorPurple = this.transform.Search("PlayerColorPurple").gameObject;
            this.backPanel = this.transform.Search("PlayerColor").gameObject;
            this.PlayerColorSelected = this.transform.Search("PlayerColorSelected").gameObject;
            this.HumanPlayer = this.transform.Search("HumanPlayer").gameObject;
            this.ComputerPlayer = this.transform.Search("ComputerPlayer").gameObject;
            // The three AI level toggles get group playerID, so checking one unchecks the other
            // two on this panel only, and each panel keeps its own choice.
            this.AILevel1 = this.transform.Search("AILevel1").gameObject;
            this.AILevel2 = this.transform.Search("AILevel2").gameObject;
            this.AILevel3 = this.transform.Search("AILevel3").gameObject;
            (this.AILevel1.GetComponent("UIToggle") as UIToggle).group = this.playerID;
            (this.AILevel2.GetComponent("UIToggle") as UIToggle).group = this.playerID;
            (this.AILevel3.GetComponent("UIToggle") as UIToggle).group = this.playerID;
            this.personalSunburst = this.transform.Search("PersonalSunburst").gameObject;

            //Add Listener
            UIEventListener.Get(this.colorRed).onClick += this.OnColorClick;
            // All four color buttons share one handler, which tells them apart by object name.
            UIEventListener.Get(this.colorGreen).onClick += this.OnColorClick;
            UIEventListener.Get(this.colorBlue).onClick += this.OnColorClick;
            UIEventListener.Get(this.colorPurple).onClick += this.OnColorClick;

            UIEventListener.Get(this.AILevel1).onClick += this.OnAILevelClick;
            UIEventListener.Get(this.AILevel2).onClick += this.OnAILevelClick;
            UIEventListener.Get(this.AILevel3).onClick += this.OnAILevelClick;

            // The human join button gets no click listener here; the touch handlers below press
            // it.
            UIEventListener.Get(this.ComputerPlayer).onClick += this.OnAIPlayerClick;

            //Add Touch
            this.theTouchGesture = this.gameObject.AddComponent<MetaGesture>();
            // Began, moved and ended together implement press, drag-hover and release for the
            // followed touch.
            this.theTouchGesture.TouchPointBegan += this.OnTouchBegan;
            this.theTouchGesture.TouchPointMoved += this.OnTouchMoved;
            this.theTouchGesture.TouchPointEnded += this.OnTouchEnded;

            //Hook Up events
            PlayersModel.Instance.OnColorSelected += this.OnColorSelected;

            // Hide selection and cancel button
            NGUITools.SetActive(this.selectionHuman, false);
            // Selection views, cancel and AI levels start hidden; they appear once a player type
            // is chosen.
            NGUITools.SetActive(this.selectionComputer, false);
            NGUITools.SetActive(this.ComputerPlayer, false);
            NGUITools.SetActive(this.CancelButton, false);
            NGUITools.SetActive(this.AILevel1, false);
            NGUITools.SetActive(this.AILevel2, false);
            NGUITools.SetActive(this.AILevel3, false);
            NGUITools.SetActive(this.PlayerColorSelected, false);
            NGUITools.SetActive(this.colorRed, false);
            NGUITools.SetActive(this.colorGreen, false);
            NGUITools.SetActive(this.colorBlue, false);
            NGUITools.SetActive(this.colorPurple, false);
            // The sunburst shows while the panel is unjoined; a human join hides it and cancel
            // shows it again.
            NGUITools.SetActive(this.personalSunburst, true);

        }

        // Cleanup listeners.
        void OnDestroy()
        {
            // Removes the same handlers that Start and the other paths may have added; removing a
            // handler that was never added leaves the event unchanged.
            UIEventListener.Get(this.colorRed).onClick -= this.OnColorClick;
            UIEventListener.Get(this.colorGreen).onClick -= this.OnColorClick;
            UIEventListener.Get(this.colorBlue).onClick -= this.OnColorClick;
            UIEventListener.Get(this.colorPurple).onClick -= this.OnColorClick;

            UIEventListener.Get(this.AILevel1).onClick -= this.OnAILevelClick;
            UIEventListener.Get(this.AILevel2).onClick -= this.OnAILevelClick;
            UIEventListener.Get(this.AILevel3).onClick -= this.OnAILevelClick;

            UIEventListener.Get(this.ComputerPlayer).onClick -= this.OnAIPlayerClick;
            UIEventListener.Get(this.HumanPlayer).onClick -= this.OnHumanPlayerClick;
            UIEventListener.Get(this.CancelButton).onClick -= this.OnCancelSelection;

            //Unhook events
            PlayersModel.Instance.OnColorSelected -= this.OnColorSelected;

            // The gesture is unsubscribed first, then the component Start added is destroyed.
            this.theTouchGesture.TouchPointBegan -= this.OnTouchBegan;
            this.theTouchGesture.TouchPointMoved -= this.OnTouchMoved;
            this.theTouchGesture.TouchPointEnded -= this.OnTouchEnded;

            Destroy(this.gameObject.GetComponent<MetaGesture>());
        }

        public void Pause()
        {
            // Delegates to the SunBurst component on the personal sunburst object.
            this.personalSunburst.GetComponent<SunBurst>().Pause();
        }

        public void Unpause()
        {
            this.personalSunburst.GetComponent<SunBurst>().Unpause();
        }

        #region Color Selection

        /// <summary>
        ///  Called when a color button got pressed.
        /// </summary>
        private void OnColorClick(GameObject go)
        {
            // A button name outside the four cases leaves the color as none.
            PlayersModel.PlayerColors color = PlayersModel.PlayerColors.none;
            switch (go.name)
            {
                case "PlayerColorRed":
                    color = PlayersModel.PlayerColors.red;
                    break;
                case "PlayerColorGreen":
                    color = PlayersModel.PlayerColors.green;
                    break;
                case "PlayerColorBlue":
                    color = PlayersModel.PlayerColors.blue;
                    break;
                case "PlayerColorPurple":
                    color = PlayersModel.PlayerColors.purple;
                    break;
            }
            // Check if selected color is still available
            if (PlayersModel.Instance.ColorAvailable(color))
            {
                // The color is stored on the player entry before ColorSelected is called, so the
                // model sees the new value when it is notified.
                Core.soundController.playSoundEffect(SoundController.SoundEffect.PlayerSelectSelectColor);
                tintColor(color);
                PlayersModel.Instance.players[playerID - 1].color = color;
                PlayersModel.Instance.ColorSelected();
            }
        }

        /// <summary>
        /// Stores the chosen AI level on this player's entry. The difficulty sound plays even for a
        /// name that matches no case.
        /// </summary>
        void OnAILevelClick(GameObject go)
        {
            switch (go.name)
            {
                case "AILevel1":
                    PlayersModel.Instance.players[playerID - 1].AI_Level = PlayerVO.AILevel.level1;
                    break;
                case "AILevel2":
                    PlayersModel.Instance.players[playerID - 1].AI_Level = PlayerVO.AILevel.level2;
                    break;
                case "AILevel3":
                    PlayersModel.Instance.players[playerID - 1].AI_Level = PlayerVO.AILevel.level3;
                    break;

            }
            Core.soundController.playSoundEffect(SoundController.SoundEffect.PlayerSelectSelectDifficulty);
        }

        /// <summary>
        /// Switches the panel to the computer view and registers this slot as an AI player. Unlike
        /// the human path it keeps the sunburst visible and plays no sound.
        /// </summary>
        public void OnAIPlayerClick(GameObject go)
        {
            NGUITools.SetActive(this.HumanPlayer, false);
            NGUITools.SetActive(this.ComputerPlayer, false);
            NGUITools.SetActive(this.selectionComputer, true);
            NGUITools.SetActive(this.CancelButton, true);
            NGUITools.SetActive(this.AILevel1, true);
            NGUITools.SetActive(this.AILevel2, true);
            NGUITools.SetActive(this.AILevel3, true);
            // An existing color is kept, for example after a cancel; only a slot with none takes
            // NextFreeColor.
            if (PlayersModel.Instance.players[playerID - 1].color == PlayersModel.PlayerColors.none)
            {
                PlayersModel.Instance.players[playerID - 1].color = PlayersModel.Instance.NextFreeColor();
            }
            tintColor(PlayersModel.Instance.players[playerID - 1].color);
            // Color is assigned and announced before the type is set, and PlayersSelected is
            // called only after playerType is AI.
            PlayersModel.Instance.ColorSelected();
            PlayersModel.Instance.players[playerID - 1].playerType = PlayerVO.PlayerType.AI;
            PlayersModel.Instance.PlayersSelected();

            // The background is assigned last, from the fully updated player entry.
            PlayersBGView.Instance.AssignPlayerBackground(PlayersModel.Instance.players[playerID - 1]);

        }

        /// <summary>
        /// Human join, reached from OnTouchEnded when the followed touch is released over
        /// HumanPlayer. Its model steps run in the same order as the AI path.
        /// </summary>
        private void OnHumanPlayerClick(GameObject go)
        {
            NGUITools.SetActive(this.HumanPlayer, false);
            NGUITools.SetActive(this.ComputerPlayer, false);
            NGUITools.SetActive(this.selectionHuman, true);
            // BroadcastMessage calls an Update method on every script of the sprite's object and
            // its children right away, refreshing the newly activated widgets in this frame.
            this.selectionHuman.GetComponent<UISprite>().BroadcastMessage("Update");
            NGUITools.SetActive(this.CancelButton, true);
            NGUITools.SetActive(this.personalSunburst, false);

            if (PlayersModel.Instance.players[this.playerID - 1].color == PlayersModel.PlayerColors.none)
            {
                PlayersModel.Instance.players[this.playerID - 1].color = PlayersModel.Instance.NextFreeColor();
            }
            tintColor(PlayersModel.Instance.players[this.playerID - 1].color);
            PlayersModel.Instance.ColorSelected();
            PlayersModel.Instance.players[this.playerID - 1].playerType = PlayerVO.PlayerType.Human;
            PlayersModel.Instance.PlayersSelected();
            Core.soundController.playSoundEffect(SoundController.SoundEffect.PlayerSelectPlayerSelect);

            PlayersBGView.Instance.AssignPlayerBackground(PlayersModel.Instance.players[playerID - 1]);
        }

        /// <summary>
        /// Cancels the selection of a player and resets the selection for a new player.
        /// </summary>
        /// <param name="go">Go.</param>
        private void OnCancelSelection(GameObject go)
        {
            // Restores the unjoined view: join button and sunburst shown, selection, cancel and AI
            // levels hidden.
            NGUITools.SetActive(this.HumanPlayer, true);
            NGUITools.SetActive(this.ComputerPlayer, false);
            NGUITools.SetActive(this.selectionComputer, false);
            NGUITools.SetActive(this.CancelButton, false);
            NGUITools.SetActive(this.selectionHuman, false);
            NGUITools.SetActive(this.selectionHuman, false);
            NGUITools.SetActive(this.AILevel1, false);
            NGUITools.SetActive(this.AILevel2, false);
            NGUITools.SetActive(this.AILevel3, false);
            NGUITools.SetActive(this.personalSunburst, true);

            // The background is released while the entry still holds its type and color, before
            // playerType is cleared to None.
            PlayersBGView.Instance.UnassignPlayerBackground(PlayersModel.Instance.players[playerID - 1]);

            PlayersModel.Instance.players[playerID - 1].playerType = PlayerVO.PlayerType.None;

            PlayersModel.Instance.PlayersSelected();
            Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuBackButton);

            // Only the tint and marker are cleared; the entry's stored color is kept, so a later
            // join reuses it through the none check.
            this.tintColor(PlayersModel.PlayerColors.none);
            PlayersModel.Instance.ColorSelected();
        }

        /// <summary>
        /// Tints the color background.
        /// </summary>
        /// <param name="pColor">P color.</param>
        private void tintColor(PlayersModel.PlayerColors pColor)
        {
            // Red is the fallback only for a value outside the five cases below.
            Color32 colorTo = new Color32(255, 0, 0, 255);
            switch (pColor)
            {
                //226 77 77
                case PlayersModel.PlayerColors.red:
                    colorTo = new Color32(226, 77, 77, 255);
                    // Each color moves the selection marker over its matching button; this does
                    // not change whether the marker is active.
                    this.PlayerColorSelected.transform.position = this.colorRed.transform.position;
                    break;
                //165 226 77
                case PlayersModel.PlayerColors.green:
                    colorTo = new Color32(165, 226, 77, 255);
                    this.PlayerColorSelected.transform.position = this.colorGreen.transform.position;
                    break;
                //77 186 226
                case PlayersModel.PlayerColors.blue:
                    colorTo = new Color32(77, 186, 226, 255);
                    this.PlayerColorSelected.transform.position = this.colorBlue.transform.position;
                    break;
                //144 77 226
                case PlayersModel.PlayerColors.purple:
                    colorTo = new Color32(144, 77, 226, 255);
                    this.PlayerColorSelected.transform.position = this.colorPurple.transform.position;
                    break;
                case PlayersModel.PlayerColors.none:
                    // None fades to a fully transparent grey and hides the marker.
                    colorTo = new Color32(189, 189, 189, 0);
                    NGUITools.SetActive(this.PlayerColorSelected, false);
                    break;
            }
            // Tweens the back panel's color to the target over one second.
            TweenColor.Begin(this.backPanel, 1.0f, colorTo);
        }

        /// <summary>
        /// Called after a player selected a certain color to highlight the color button.
        /// </summary>
        protected virtual void OnColorSelected()
        {
            // The player's own color is skipped so its current choice is never greyed out; each
            // other button is enabled only while its color is still available.
            if (PlayersModel.Instance.players[playerID - 1].color != PlayersModel.PlayerColors.red)
                this.colorRed.GetComponent<UIImageButton>().isEnabled = PlayersModel.Instance.ColorAvailable(PlayersModel.PlayerColors.red);
            if (PlayersModel.Instance.players[playerID - 1].color != PlayersModel.PlayerColors.green)
                this.colorGreen.GetComponent<UIImageButton>().isEnabled = PlayersModel.Instance.ColorAvailable(PlayersModel.PlayerColors.green);
            if (PlayersModel.Instance.players[playerID - 1].color != PlayersModel.PlayerColors.blue)
                this.colorBlue.GetComponent<UIImageButton>().isEnabled = PlayersModel.Instance.ColorAvailable(PlayersModel.PlayerColors.blue);
            if (PlayersModel.Instance.players[playerID - 1].color != PlayersModel.PlayerColors.purple)
                this.colorPurple.GetComponent<UIImageButton>().isEnabled = PlayersModel.Instance.ColorAvailable(PlayersModel.PlayerColors.purple);
        }
        #endregion

        #region Touch Event Handling
        /// <summary>
        /// Raises the touch began event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data.</param>
        private void OnTouchBegan(object sender, MetaGestureEventArgs data)
        {
            // Only one touch is followed at a time; touches that begin while another is followed
            // are ignored.
            if (this.firstTouchID == -1)
            {
                // The ray comes from the player-select camera, and each collider test reaches at
                // most 15 units.
                Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
                RaycastHit hit;
                //player has been touched
                if (this.HumanPlayer.activeSelf == true && this.HumanPlayer.GetComponent<Collider>().Raycast(ray, out hit, 15.0f))
                {
                    this.HumanPlayer.GetComponent<UIButton>().OnPress(true);
                    this.firstTouchID = data.TouchPoint.Id;
                }

                //cancel button touched
                if (this.firstTouchID == -1 && this.CancelButton.activeSelf == true && this.CancelButton.GetComponent<Collider>().Raycast(ray, out hit, 15.0f))
                {
                    // Reached only when the human button has not claimed the touch, so one touch
                    // presses at most one button.
                    this.CancelButton.GetComponent<UIButton>().OnPress(true);
                    this.firstTouchID = data.TouchPoint.Id;
                }
            }
        }

        /// <summary>
        /// Raises the touch moved event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data.</param>
        private void OnTouchMoved(object sender, MetaGestureEventArgs data)
        {
            // Moves of any touch other than the followed one are ignored.
            if (data.TouchPoint.Id == this.firstTouchID)
            {
                // Both buttons are rechecked on every move, so hover follows the finger across
                // either one.
                Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
                RaycastHit hit;
                //player
                this.CheckTouchMovePosition(this.HumanPlayer, ray, out hit);
                //button
                this.CheckTouchMovePosition(this.CancelButton, ray, out hit);
            }
        }

        /// <summary>
        /// Raises the touch ended event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data.</param>
        private void OnTouchEnded(object sender, MetaGestureEventArgs data)
        {
            if (data.TouchPoint.Id == this.firstTouchID)
            {
                // The action fires only if the release is over an active button; the human button
                // wins when both qualify.
                Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
                RaycastHit hit;
                //player
                if (this.HumanPlayer.activeSelf == true && this.HumanPlayer.GetComponent<Collider>().Raycast(ray, out hit, 15.0f))
                {
                    this.HumanPlayer.GetComponent<UIButton>().OnHover(false);
                    this.OnHumanPlayerClick(this.gameObject);
                }
                //cancel
                else if (this.CancelButton.activeSelf == true && this.CancelButton.GetComponent<Collider>().Raycast(ray, out hit, 15.0f))
                {
                    this.CancelButton.GetComponent<UIButton>().OnHover(false);
                    this.OnCancelSelection(this.gameObject);
                }

                // The followed id is cleared even when the release hits neither button, so the
                // next touch can be followed.
                this.firstTouchID = -1;
            }
        }

        /// <summary>
        /// Checks the touch move position of a specific object. If still over the object, hover, else unhover.
        /// </summary>
        /// <param name="pButton">P button.</param>
        /// <param name="pRay">P ray.</param>
        /// <param name="pHit">P hit.</param>
        private void CheckTouchMovePosition(GameObject pButton, Ray pRay, out RaycastHit pHit)
        {
            // Hovers the button while the ray hits its collider and unhovers it otherwise. Unlike
            // the began and ended handlers, this does not check activeSelf.
            if (pButton.GetComponent<Collider>().Raycast(pRay, out pHit, 15.0f))
            {
                pButton.GetComponent<UIButton>().OnHover(true);
            }
            else
            {
                pButton.GetComponent<UIButton>().OnHover(false);
            }
        }
        #endregion
    }
}
