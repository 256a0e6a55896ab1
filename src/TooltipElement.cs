/*
 * An empty UI container that addItemTooltip fills with one Label per line.
 */
using UnityEngine.UIElements;

public class TooltipElement : VisualElement {
}
