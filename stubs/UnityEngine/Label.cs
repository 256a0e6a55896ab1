// Stand-in for the Unity engine, which hosts these scripts and does not run here.
namespace UnityEngine.UIElements {
    public class Label : VisualElement {
        public string text;
    }
}
