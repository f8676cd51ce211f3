using HarmonyLib;
using RecipeScrollFix;
using static RecipeScrollFix.RecipeScrollFixPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The plugin keeps static state, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    private const string ConfigPath = "BepInEx/config/velvolor.RecipeScrollFix.cfg";
    private readonly StringWriter log = new StringWriter();

    // Starts the plugin on the saved settings given, then opens the inventory window.
    private (ScrollRect recipes, ScrollRect grid) Start(string saved = "", bool withRecipeListRoot = true)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
        File.WriteAllText(ConfigPath, saved);
        Console.SetOut(log);
        // The game loads the plugin once; drop the patches an earlier test's start made.
        new Harmony(PluginGuid).UnpatchAll(PluginGuid);
        Host.LoadPlugin();
        return Host.OpenInventory(withRecipeListRoot);
    }

    /// <summary>
    /// Returns only the vertical content position after the scroll, and that position keeps adding
    /// up across calls within one test.
    /// </summary>
    private static float Scroll(ScrollRect list, float x, float y) => Host.Scroll(list, new Vector2(x, y)).y;

    [Fact]
    public void StartWritesTheSettingsTakingSavedValuesWithinTheirRange()
    {
        // 50 is saved above the range, so the written file shows it clamped to 10. The debug key
        // is not saved, so it is written with its default.
        Start("[1 - General]\nEnabled = false\nRows per mouse wheel notch = 50\n");
        var file = File.ReadAllText(ConfigPath);
        Assert.Contains("Enabled = False", file);
        Assert.Contains("Rows per mouse wheel notch = 10", file);
        Assert.Contains("Log scroll values = False", file);
    }

    [Fact]
    public void OpeningTheWindowFindsTheRecipeListOrWarnsAndLeavesItVanilla()
    {
        var (recipes, _) = Start();
        Assert.Same(recipes, RecipeScroll);

        (recipes, _) = Start(withRecipeListRoot: false);
        Assert.Null(RecipeScroll);
        Assert.Contains("[Warning:Recipe Scroll Fix] Could not find the recipe list ScrollRect", log.ToString());
        Assert.Equal(16f, Scroll(recipes, 0f, 1f));
    }

    [Fact]
    public void EachNotchMovesTheRecipeListAFixedStep()
    {
        var (recipes, _) = Start();
        // Positions add up: a full notch, a tenth of one and a horizontal notch each move 64. A
        // downward notch moves back 64, and a zero delta leaves the list at 128.
        Assert.Equal(64f, Scroll(recipes, 0f, 1f));
        Assert.Equal(128f, Scroll(recipes, 0f, 0.1f));
        Assert.Equal(64f, Scroll(recipes, 0f, -1f));
        Assert.Equal(128f, Scroll(recipes, 1f, 0f));
        Assert.Equal(128f, Scroll(recipes, 0f, 0f));
        // With one row per notch the step drops to 32, taking 128 to 160.
        RowsPerNotch.Value = 1f;
        Assert.Equal(160f, Scroll(recipes, 0f, 1f));
    }

    [Fact]
    public void TheGridAndADisabledRecipeListScrollAsVanilla()
    {
        var (recipes, grid) = Start();
        // A tenth of a notch moves the grid 0.1 × 16 = 1.6, as vanilla does, and the recipe list
        // moves the same once Enabled is off.
        Assert.Equal(1.6f, Scroll(grid, 0f, 0.1f));
        Enabled.Value = false;
        Assert.Equal(1.6f, Scroll(recipes, 0f, 0.1f));
    }

    [Fact]
    public void TheRawDeltaIsLoggedOnlyWhenTheDebugLogIsOn()
    {
        var (recipes, _) = Start();
        Scroll(recipes, 0f, 0.5f);
        Assert.DoesNotContain("raw scrollDelta", log.ToString());
        DebugLog.Value = true;
        Scroll(recipes, 0f, 0.5f);
        Assert.Contains("raw scrollDelta=(0, 0.5) -> 64px (sens 16)", log.ToString());
    }

    [Fact]
    public void EachSettingCarriesItsConfigurationManagerAttributes()
    {
        Start();
        var attributes = new[] { Enabled.Description, RowsPerNotch.Description, DebugLog.Description }
            .Select(d => Assert.IsType<ConfigurationManagerAttributes>(Assert.Single(d.Tags))).ToArray();
        Assert.Equal(new int?[] { 3, 2, 1 }, attributes.Select(a => a.Order));
        Assert.Equal(new[] { "Enabled", "Rows per mouse wheel notch", "Log scroll values" }, attributes.Select(a => a.DispName));
        Assert.Equal(new bool?[] { null, null, true }, attributes.Select(a => a.IsAdvanced));
    }
}
