using System.Collections.Generic;
using UnityEngine;
using TouchScript.InputSources;
using TouchScript.Debugging;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using Assets.Scenes.Game.Script;

namespace Example.Scenes
{
	public static partial class Scenes
	{
		static readonly string[] CORNERS = { "TL", "TR", "BR", "BL" };
		static readonly float[] CORNER_X = { -1, 1, 1, -1 };
		static readonly float[] CORNER_Z = { 1, 1, -1, -1 };

		/// <summary>
		/// The table (XZ plane at the origin, seen by PlayCamera from straight above), the
		/// four NGUI roots with their cameras, the models and views. Objects are made in the Start order:
		/// GameInitializer first, PlayersScreen and the seats, the result and pause
		/// panels, the bell, ..., CardsView last. Every camera and looked-up object starts active.
		/// </summary>
		public static void Game()
		{
			Build.Obj("GameInitializer", null).AddComponent<GameInitializer>();

			// 8 units above the table (the drag symbol's 15-unit rays must reach the pile corners).
			GameObject playCamera = Build.Obj("PlayCamera", null, 0, 8, 0);
			playCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
			Camera play = playCamera.AddComponent<Camera>();
			play.fieldOfView = 60;
			play.nearClipPlane = 0.3f;
			play.farClipPlane = 100f;

			Camera cam;
			GameObject selectRoot = Build.UIRoot("PlayerSelectRoot", "PlayerSelectCamera", 1, 2, true, out cam);
			GameObject winRoot = Build.UIRoot("WinRoot", "WinCamera", 2, 3, true, out cam);
			GameObject pauseRoot = Build.UIRoot("PauseRoot", "PauseCamera", 3, 4, true, out cam);
			GameObject hudRoot = Build.UIRoot("HUDRoot", "UICamera", 4, 1, false, out cam);

			GameUI.PlayerSelect(selectRoot);
			GameUI.Won(winRoot);
			GameUI.Pause(pauseRoot);
			UILabel[] hints = GameUI.Hud(hudRoot);

			GameObject table = Build.Obj("Table", null);
			GameObject plane = Build.Obj("TablePlane", table);
			Build.Box(plane, new Vector3(100, 0, 100));

			Bell(table, hints);
			CardMaterials materials = CardMaterialsObject();
			TableDecor(table, materials.EmptyCardStack_Default);

			GameObject touch = Build.Obj("TouchScriptObject", null);
			touch.AddComponent<MouseInput>();
			touch.AddComponent<TouchDebugger>();

			Build.Obj("PopUpContainer", null).AddComponent<PopUpContainer>();
			GameObject shadows = Build.Obj("CardStackShadows", null);
			GameObject indicators = Build.Obj("ActivePlayerIndicators", null);
			indicators.AddComponent<ActivePlayerIndicatorHandler>().activePlayerIndicatorPrefab = GamePrefabs.ActivePlayerIndicator();

			DealCardsAnimation deal = Build.Obj("DealCardsAnimation", null).AddComponent<DealCardsAnimation>();
			deal.CardDistributionPrefab = GamePrefabs.CardDistribution();
			deal.cardDistributionObjects = new List<GameObject>();

			Build.Obj("AIModelObject", null);
			Build.Obj("PlayersModelObj", null).AddComponent<PlayersModel>().aiPrefab = GamePrefabs.AI();
			Build.Obj("GameModelObj", null).AddComponent<GameModel>();
			Build.Obj("CardsModelObj", null).AddComponent<CardsModel>();
			AIsView aisView = Build.Obj("AIsViewObj", null).AddComponent<AIsView>();
			aisView.handVisualPrefab = GamePrefabs.Hand();
			aisView.aiViews = new List<AIView>();
			Backgrounds(table);

			CardsView cardsView = Build.Obj("CardsViewObject", null).AddComponent<CardsView>();
			cardsView.textPopUpPrefab = GamePrefabs.TextPopUp();
			cardsView.cardPrefab = GamePrefabs.Card();
			cardsView.textPrefab = GamePrefabs.CardText();
			cardsView.planeColliderObject = plane;
			cardsView.activePlayerIndicatorsWrapper = indicators;
			cardsView.cardStackShadowPrefab = GamePrefabs.StackShadow();
			cardsView.cardStackShadowsWrapper = shadows;
			cardsView.cardViews = new List<CardView>();
		}

		/// <summary>TheBell at the table centre with its dead zone, the prefabs it spawns and the HUD's hint labels (GameUI.Hud).</summary>
		static void Bell(GameObject pTable, UILabel[] pHints)
		{
			GameObject deadZone = Build.FlatQuad("DeadZoneObj", pTable, new Vector3(0, 0.01f, 0), new Vector2(2.4f, 2.4f), Build.Mat("DeadZone", Color.white));
			deadZone.AddComponent<DeadZone>();

			GameObject bell = Build.Obj("TheBell", pTable, 0, 0.3f, 0);
			Build.Box(bell, new Vector3(1.2f, 0.6f, 1.2f));
			Build.Renderer(bell, Build.Cube(), Build.Mat("Bell", Color.white));
			SimpleBellScript script = bell.AddComponent<SimpleBellScript>();
			script.dragSymbol = GamePrefabs.DragSymbol();
			script.BellPulseParticles = GamePrefabs.Burst("BellPulse", false);
			script.fpv = GamePrefabs.Fpv();
			script.deadZone = deadZone;
			script.bellPulseRightPrefab = GamePrefabs.Burst("BellPulseRight", true);
			script.bellInstructionsRight = pHints[0].transform.parent.gameObject;
			script.bellInstructionsTopTextRight = pHints[0];
			script.bellInstructionsBotTextRight = pHints[1];
			script.bellInstructionsWrong = pHints[2].transform.parent.gameObject;
			script.bellInstructionsTopTextWrong = pHints[2];
			script.bellInstructionsBotTextWrong = pHints[3];
		}

		/// <summary>
		/// What lies on the table, below the cards: the red/green flash, the corner glows,
		/// the empty-stack graphics, the counter balloons and the NGUI counter labels (placed by CardsView).
		/// </summary>
		static void TableDecor(GameObject pTable, Material pEmptyStack)
		{
			Build.FlatQuad("Penalty_glowRed", pTable, new Vector3(0, 3f, 0), new Vector2(20, 12), Build.Mat("Penalty_glowRed", new Color(0, 0, 0, 0)));
			for (int i = 0; i < 4; i++)
			{
				CornerQuad("Glow_", pTable, i, -0.02f, new Color(1, 1, 1, 0), null);
			}

			for (int i = 1; i <= 4; i++)
			{
				Build.FlatQuad("Graphic", Build.Obj("EmptyCardStack_P" + i, pTable), new Vector3(-0.9f, 0, 0), new Vector2(1.8f, 1.2f), pEmptyStack);
				Build.FlatQuad("cardCounterBalloon_P" + i, pTable, Vector3.zero, new Vector2(0.5f, 0.5f), Build.Mat("CounterBalloon", Color.white));
			}

			GameObject counters = Build.Panel("CardCounters", pTable);
			for (int i = 1; i <= 4; i++)
			{
				UILabel counter = Build.Label(counters, "cardCounterTextNGUI_P" + i, "0", false);
				counter.transform.localRotation = Quaternion.Euler(90, 0, 0);
				counter.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			}
		}

		/// <summary>The corner backgrounds (below everything), their textures and PlayersBGView.</summary>
		static void Backgrounds(GameObject pTable)
		{
			BGTextures textures = Build.Obj("BGTexturesObj", null).AddComponent<BGTextures>();
			string[] kinds = { "Red", "Blue", "Purple", "Green", "NoPlayer", "GameOver" };
			foreach (string corner in CORNERS)
			{
				foreach (string kind in kinds)
				{
					Build.Set(textures, corner + "_" + kind, Build.Tex(corner + "_" + kind));
				}
			}
			textures.debugFillTex = Build.Tex("debugFillTex");

			Component view = Build.AddByName(Build.Obj("PlayersBGViewObj", null), "HalliGalli.GameScript.PlayersBGView");
			for (int i = 0; i < 4; i++)
			{
				Texture noPlayer = (Texture)typeof(BGTextures).GetField(CORNERS[i] + "_NoPlayer").GetValue(textures);
				Build.Set(view, "BG_" + CORNERS[i], CornerQuad("BG_", pTable, i, -0.06f, Color.white, noPlayer));
			}
		}

		/// <summary>A quad named (and its material named) pPrefix + corner over a seat's quarter of the table, at height pY.</summary>
		static GameObject CornerQuad(string pPrefix, GameObject pTable, int pCorner, float pY, Color pColor, Texture pTexture)
		{
			string name = pPrefix + CORNERS[pCorner];
			return Build.FlatQuad(name, pTable, new Vector3(CORNER_X[pCorner] * 4.5f, pY, CORNER_Z[pCorner] * 2.5f), new Vector2(9, 5), Build.Mat(name, pColor, pTexture));
		}

		/// <summary>CardMaterials: the back, 20 faces A1..D5 and the two empty-stack looks (the game-over one with its own texture).</summary>
		static CardMaterials CardMaterialsObject()
		{
			CardMaterials materials = Build.Obj("CardMaterialsObj", null).AddComponent<CardMaterials>();
			materials.back = Textured("back");
			foreach (string suit in new string[] { "A", "B", "C", "D" })
			{
				for (int rank = 1; rank <= 5; rank++)
				{
					Build.Set(materials, suit + rank, Textured(suit + rank));
				}
			}
			materials.EmptyCardStack_Default = Textured("EmptyCardStack_Default");
			materials.EmptyCardStack_GameOver = Textured("EmptyCardStack_GameOver");
			return materials;
		}

		/// <summary>A white material with a texture of the same name.</summary>
		static Material Textured(string pName)
		{
			return Build.Mat(pName, Color.white, Build.Tex(pName));
		}
	}
}
