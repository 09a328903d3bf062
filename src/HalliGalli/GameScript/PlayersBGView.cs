/*
 * Textures and tints the four corner background quads that show each seat: index 0 is top-left, 1
 * top-right, 2 bottom-right and 3 bottom-left. Textures come from BGTextures.Instance, one per
 * corner and per player colour, plus no-player and game-over variants. Assigning a real player
 * sets its colour texture and a white tint; unassigning sets the no-player texture and darkens the
 * tint. The component publishes itself as a static Instance in Awake so other code can reach it.
 */
using UnityEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.GameScript
{
	class PlayersBGView : MonoBehaviour
	{
		/// <summary>
		/// Scene-assigned quads, one per corner; the methods below write their materials' colour or
		/// _MainTex texture.
		/// </summary>
		public GameObject BG_TL;
		public GameObject BG_TR;
		public GameObject BG_BR;
		public GameObject BG_BL;
		
		/// <summary>
		/// Quarter-intensity grey used to dim seats without a player; white is the normal tint.
		/// </summary>
		private readonly Color DARKENED_NO_PLAYER_COLOR = new Color(0.25f, 0.25f, 0.25f);
		
		// PlayersBGView Singleton
		public static PlayersBGView Instance { get; private set; }
		
		private void Awake()
		{
			// The last PlayersBGView to run Awake becomes Instance; callers before any Awake see
			// null.
			PlayersBGView.Instance = this;
		}
		
		public void SetPlayerSelectNoPlayerIntensity()
		{
			// The chained assignment gives all four materials the same darkened colour.
			BG_TL.renderer.material.color = BG_TR.renderer.material.color = BG_BR.renderer.material.color = BG_BL.renderer.material.color = DARKENED_NO_PLAYER_COLOR;
		}
		
		public void SetPlayNoPlayerIntensity()
		{
			BG_TL.renderer.material.color = BG_TR.renderer.material.color = BG_BR.renderer.material.color = BG_BL.renderer.material.color = Color.white;
		}
		
		public void SetIntensityBackToNormal(int pPlayerID)
		{
			// IDs outside 0 to 3 match no case here or in the similar switches below and change
			// nothing.
			switch (pPlayerID)
			{
				case 0:
					BG_TL.renderer.material.color = Color.white;
					break;
				case 1:
					BG_TR.renderer.material.color = Color.white;
					break;
				case 2:
					BG_BR.renderer.material.color = Color.white;
					break;
				case 3:
					BG_BL.renderer.material.color = Color.white;
					break;
			}
		}
		
		public void SetIntensityToDarkened(int pPlayerID)
		{
			switch (pPlayerID)
			{
				case 0:
					BG_TL.renderer.material.color = DARKENED_NO_PLAYER_COLOR;
					break;
				case 1:
					BG_TR.renderer.material.color = DARKENED_NO_PLAYER_COLOR;
					break;
				case 2:
					BG_BR.renderer.material.color = DARKENED_NO_PLAYER_COLOR;
					break;
				case 3:
					BG_BL.renderer.material.color = DARKENED_NO_PLAYER_COLOR;
					break;
			}
		}
	
		public void AssignPlayerBackground(PlayerVO pPlayerVO)
		{
			// Only seats with a player are whitened; a None seat gets the no-player texture but
			// keeps whatever tint it had, so a darkened empty seat stays darkened.
			switch (pPlayerVO.ID)
			{
				case 0:
					if (pPlayerVO.playerType == PlayerVO.PlayerType.None)
					{
						BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_NoPlayer);
					}
					else
					{
						// A colour outside these four cases leaves the texture unchanged but still
						// whitens the seat below.
						switch (pPlayerVO.color)
						{
							case PlayersModel.PlayerColors.blue:
								BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_Blue);
								break;
							case PlayersModel.PlayerColors.green:
								BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_Green);
								break;
							case PlayersModel.PlayerColors.purple:
								BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_Purple);
								break;
							case PlayersModel.PlayerColors.red:
								BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_Red);
								break;
						}
						
						this.SetIntensityBackToNormal(pPlayerVO.ID);
					}
					break;
				case 1:
					if (pPlayerVO.playerType == PlayerVO.PlayerType.None)
					{
						BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_NoPlayer);
					}
					else
					{
						switch (pPlayerVO.color)
						{
							case PlayersModel.PlayerColors.blue:
								BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_Blue);
								break;
							case PlayersModel.PlayerColors.green:
								BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_Green);
								break;
							case PlayersModel.PlayerColors.purple:
								BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_Purple);
								break;
							case PlayersModel.PlayerColors.red:
								BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_Red);
								break;
						}
						
						this.SetIntensityBackToNormal(pPlayerVO.ID);
					}
					break;
				case 2:
					if (pPlayerVO.playerType == PlayerVO.PlayerType.None)
					{
						BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_NoPlayer);
					}
					else
					{
						switch (pPlayerVO.color)
						{
							case PlayersModel.PlayerColors.blue:
								BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_Blue);
								break;
							case PlayersModel.PlayerColors.green:
								BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_Green);
								break;
							case PlayersModel.PlayerColors.purple:
								BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_Purple);
								break;
							case PlayersModel.PlayerColors.red:
								BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_Red);
								break;
						}
						
						this.SetIntensityBackToNormal(pPlayerVO.ID);
					}
					break;
				case 3:
					if (pPlayerVO.playerType == PlayerVO.PlayerType.None)
					{
						BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_NoPlayer);
					}
					else
					{
						switch (pPlayerVO.color)
						{
							case PlayersModel.PlayerColors.blue:
								BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_Blue);
								break;
							case PlayersModel.PlayerColors.green:
								BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_Green);
								break;
							case PlayersModel.PlayerColors.purple:
								BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_Purple);
								break;
							case PlayersModel.PlayerColors.red:
								BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_Red);
								break;
						}
						
						this.SetIntensityBackToNormal(pPlayerVO.ID);
					}
					break;
			}
		}
		
		/// <summary>
		/// Entries are applied in order, so if two share an ID the later one wins.
		/// </summary>
		public void AssignPlayerBackgrounds(System.Collections.Generic.List<PlayerVO> pPlayerVOs)
		{
			foreach (PlayerVO playerVO in pPlayerVOs)
			{
				AssignPlayerBackground(playerVO);
			}
		}
		
		/// <summary>
		/// Unlike AssignPlayerBackground with PlayerType.None, this also darkens the seat.
		/// </summary>
		public void UnassignPlayerBackground(PlayerVO pPlayerVO)
		{
			switch (pPlayerVO.ID)
			{
				case 0:
					BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_NoPlayer);
					break;
				case 1:
					BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_NoPlayer);
					break;
				case 2:
					BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_NoPlayer);
					break;
				case 3:
					BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_NoPlayer);
					break;
			}
			
			this.SetIntensityToDarkened(pPlayerVO.ID);
		}
		
		/// <summary>
		/// Only the texture changes; the seat keeps its current tint.
		/// </summary>
		public void SetGameOverTexture(int pPlayerID)
		{
			switch (pPlayerID)
			{
				case 0:
					BG_TL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TL_GameOver);
					break;
				case 1:
					BG_TR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.TR_GameOver);
					break;
				case 2:
					BG_BR.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BR_GameOver);
					break;
				case 3:
					BG_BL.renderer.material.SetTexture("_MainTex", BGTextures.Instance.BL_GameOver);
					break;
			}
		}
	}
}
