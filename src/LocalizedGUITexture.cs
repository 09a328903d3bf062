/*
 * Sets the GUITexture on this object to the texture for localizedKey, fetched from LanguageManager
 * at Start and again on each language change. The handler is removed on destroy only while a
 * manager instance still exists.
 */
using UnityEngine;

public class LocalizedGUITexture : MonoBehaviour
{
    public string localizedKey = "INSERT_KEY_HERE";

    // Use this for initialization
    void Start()
    {
        LanguageManager instance = LanguageManager.Instance;
        instance.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
        OnChangeLanguage(instance);
    }

    void OnDestroy()
    {
        if (LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnChangeLanguage);
    }

    void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        guiTexture.texture = LanguageManager.Instance.GetTexture(localizedKey);
    }
}
