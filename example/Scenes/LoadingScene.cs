using UnityEngine;
using HalliGalli.LoadingScript;

namespace Example.Scenes
{
	public static partial class Scenes
	{
		/// <summary>
		/// LoadingScreen (loads the remembered scene), the progress bar with its clipped
		/// "LoadingBar" panel and turning sunburst, and a LocalizedGUIText showing "Loading".
		/// </summary>
		public static void Loading()
		{
			Camera cam;
			GameObject root = Build.UIRoot("LoadingRoot", "LoadingCamera", 1, 0, true, out cam);
			GameObject panel = Build.Panel("Panel", root);

			Build.Obj("LoadingObject", root).AddComponent<LoadingScreen>();

			GameObject progressBar = Build.Obj("ProgressBarObject", panel, 0, -200);
			UITexture sunburst = Build.Texture(progressBar, "Sunburst", 400, 400, 0, 250);
			Build.Sprite(Build.Panel("LoadingBar", progressBar, 0, 0, new Vector4(0, 1, 710, 60)), "Bar", 710, 60);
			Build.Sprite(progressBar, "BarBackground", 720, 70);
			Build.Set(Build.AddByName(progressBar, "HalliGalli.LoadingScript.ProgressBar"), "sunburst", sunburst.gameObject);

			GameObject text = Build.Obj("LoadingText", root);
			text.AddComponent<GUIText>();
			text.AddComponent<LocalizedGUIText>().localizedKey = "Menu.Loading.Text";
		}
	}
}
