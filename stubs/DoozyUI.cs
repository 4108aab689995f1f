// Stand-in for the DoozyUI framework: named UI elements that show and hide at once (no animation),
// and the UIManager calls that the scripts make.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName, elementCategory = "Uncategorized";

        public void Show(bool instantAction) => gameObject.SetActive(true);

        public void Hide(bool instantAction) => gameObject.SetActive(false);
    }

    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;
        public bool gamePaused, isMusicOn = true;

        void Awake() => Instance = this;

        // Every element of the scene with that name and category, shown or not.
        public static List<UIElement> GetUiElements(string name, string category = "Uncategorized") => Engine.objects.SelectMany(g => g.comps).OfType<UIElement>().Where(e => e.elementName == name && e.elementCategory == category).ToList();

        public static void ShowUiElement(string name) => GetUiElements(name).ForEach(e => e.Show(false));

        public static void HideUiElement(string name, bool instantAction) => GetUiElements(name).ForEach(e => e.Hide(instantAction));

        public static void TogglePause()
        {
            Instance.gamePaused = !Instance.gamePaused;
            Time.timeScale = Instance.gamePaused ? 0 : 1;
        }
    }
}
