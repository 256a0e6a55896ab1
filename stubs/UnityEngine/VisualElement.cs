// Stand-in for the Unity engine, which hosts these scripts and does not run here: an element only
// stores what it is given.
using System.Collections.Generic;

namespace UnityEngine.UIElements {
    public class VisualElement {
        public string name;
        readonly List<VisualElement> children = new List<VisualElement>();
        readonly HashSet<string> classList = new HashSet<string>();

        public void Add(VisualElement child) {
            children.Add(child);
        }

        public IEnumerable<VisualElement> Children() {
            return children;
        }

        public void AddToClassList(string className) {
            classList.Add(className);
        }

        public bool ClassListContains(string className) {
            return classList.Contains(className);
        }
    }
}
