/*
 * Builds the titles: mainTitles with a sound source, title and credit Text fields and three title
 * strings, and a head at ground height; MainScript gives this scene no levelFader.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Titles()
    {
        mainTitles main = MainScript<mainTitles>("titles");
        main.gameObject.AddComponent<AudioSource>();
        main.titleField = Obj("title").AddComponent<Text>();
        main.credit = Obj("credit").AddComponent<Text>();
        main.credit.text = "credit";
        main.titleStrings = new[] { "title one", "title two", "title three" };
        Head(null, 0);
    }
}
