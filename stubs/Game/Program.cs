// Stand-in host for the game and its mod loader: loads the plugin, opens the inventory window and
// turns each argument (`y`, or `x,y` for a tilt wheel) into one mouse wheel event on both lists.
using System.Globalization;
using RecipeScrollFix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Host.LoadPlugin();
var (recipes, grid) = Host.OpenInventory();
foreach (var arg in args)
{
    var axes = arg.Split(',').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
    var delta = axes.Length == 2 ? new Vector2(axes[0], axes[1]) : new Vector2(0f, axes[0]);
    Console.WriteLine($"wheel {delta}: recipe list at {Host.Scroll(recipes, delta)}, inventory grid at {Host.Scroll(grid, delta)}");
}

public static class Host
{
    // As the loader does: the plugin's Awake binds its settings and patches.
    public static void LoadPlugin() => new GameObject().AddComponent<RecipeScrollFixPlugin>().gameObject.SendMessage("Awake");

    // The inventory window: the recipe list root inside its ScrollRect, and the inventory grid.
    public static (ScrollRect recipes, ScrollRect grid) OpenInventory(bool withRecipeListRoot = true)
    {
        var window = new GameObject();
        var recipes = new GameObject(window.transform).AddComponent<ScrollRect>();
        var grid = new GameObject(window.transform).AddComponent<ScrollRect>();
        recipes.scrollSensitivity = grid.scrollSensitivity = 16f;
        var gui = window.AddComponent<InventoryGui>();
        if (withRecipeListRoot)
            gui.m_recipeListRoot = new GameObject(recipes.gameObject.transform).transform;
        gui.m_recipeListSpace = 32f;
        window.SendMessage("Awake");
        return (recipes, grid);
    }

    public static Vector2 Scroll(ScrollRect list, Vector2 delta)
    {
        list.OnScroll(new PointerEventData { scrollDelta = delta });
        return list.position;
    }
}
