// Stand-in for the game's inventory window: only the fields the plugin reads and the Awake it patches.
using UnityEngine;

public class InventoryGui : MonoBehaviour
{
    public RectTransform m_recipeListRoot;
    public float m_recipeListSpace;

    private void Awake() { }
}
