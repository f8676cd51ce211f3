using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RecipeScrollFix
{
    /// <summary>
    /// Gives the crafting / upgrade recipe list a fixed scroll speed.
    ///
    /// Vanilla behaviour: ScrollRect.OnScroll multiplies every mouse wheel notch by
    /// ScrollRect.scrollSensitivity, so the list's scroll speed depends on that value.
    ///
    /// This plugin snapshots the list container's ScrollRect when InventoryGui awakes and, whenever
    /// a mouse wheel event is TARGETED AT THAT SCROLLRECT, rescales the event's scroll delta so every
    /// notch moves RowsPerNotch rows. The game's existing OnScroll code then turns that delta into
    /// motion by multiplying it with scrollSensitivity.
    ///
    /// Only the recipe list root is touched - other ScrollRects (e.g. the inventory grid) keep vanilla
    /// behaviour. No UI layout, pitch or row-count changes.
    /// </summary>
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class RecipeScrollFixPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "velvolor.RecipeScrollFix";
        public const string PluginName = "Recipe Scroll Fix";
        public const string PluginVersion = "1.0.0";

        internal static ConfigEntry<bool> Enabled;
        internal static ConfigEntry<float> RowsPerNotch;
        internal static ConfigEntry<bool> DebugLog;
        internal static ManualLogSource Log;

        internal static ScrollRect RecipeScroll;
        internal static InventoryGui Gui;

        private void Awake()
        {
            Log = Logger;

            Enabled = Config.Bind("1 - General", "Enabled", true,
                new ConfigDescription("Use a fixed scroll step for the crafting / upgrade recipe list. " +
                                      "Turn off to get the vanilla behaviour back.",
                    null, new ConfigurationManagerAttributes { Order = 3, DispName = "Enabled" }));

            RowsPerNotch = Config.Bind("1 - General", "Rows per mouse wheel notch", 2.0f,
                new ConfigDescription("How many recipe rows the list moves per mouse wheel notch. " +
                                      "Changes apply immediately.",
                    new AcceptableValueRange<float>(0.25f, 10f),
                    new ConfigurationManagerAttributes { Order = 2, DispName = "Rows per mouse wheel notch" }));

            DebugLog = Config.Bind("2 - Debug", "Log scroll values", false,
                new ConfigDescription("Log the raw scroll values the game sends to the recipe list " +
                                      "(useful for tuning / bug reports).",
                    null, new ConfigurationManagerAttributes { Order = 1, DispName = "Log scroll values", IsAdvanced = true }));

            // Patching comes after the Bind calls because both patches read these config entries.
            new Harmony(PluginGuid).PatchAll();
        }
    }

    /// <summary>
    /// Snapshot the recipe list's ScrollRect component when InventoryGui awakes.
    /// </summary>
    [HarmonyPatch(typeof(InventoryGui), "Awake")]
    internal static class InventoryGui_Awake_Patch
    {
        private static void Postfix(InventoryGui __instance)
        {
            RecipeScrollFixPlugin.Gui = __instance;
            // GetComponentInParent also checks the root itself; a missing root leaves RecipeScroll
            // null.
            RecipeScrollFixPlugin.RecipeScroll =
                __instance.m_recipeListRoot != null ? __instance.m_recipeListRoot.GetComponentInParent<ScrollRect>() : null;

            // With RecipeScroll null, the OnScroll prefix never matches, so every list stays
            // vanilla.
            if (RecipeScrollFixPlugin.RecipeScroll == null)
                RecipeScrollFixPlugin.Log.LogWarning("Could not find the recipe list ScrollRect - nothing will be changed.");
            else
                RecipeScrollFixPlugin.Log.LogInfo("Recipe list ScrollRect found: sensitivity=" +
                                                  RecipeScrollFixPlugin.RecipeScroll.scrollSensitivity +
                                                  ", rowSpace=" + __instance.m_recipeListSpace);
        }
    }

    /// <summary>
    /// Rescale mouse wheel deltas for the recipe list so the scroll speed is proportional to
    /// <c>RowsPerNotch * recipeListSpace</c>. Runs before ScrollRect.OnScroll (which reads the delta).
    /// </summary>
    [HarmonyPatch(typeof(ScrollRect), "OnScroll")]
    internal static class ScrollRect_OnScroll_Patch
    {
        private static void Prefix(ScrollRect __instance, PointerEventData data)
        {
            // The Gui check guards the m_recipeListSpace read below; every other ScrollRect
            // returns here untouched.
            if (!RecipeScrollFixPlugin.Enabled.Value || data == null || __instance != RecipeScrollFixPlugin.RecipeScroll ||
                RecipeScrollFixPlugin.Gui == null)
                return;

            Vector2 d = data.scrollDelta;
            // The larger axis wins, and a tie goes to y, so horizontal wheel input also scrolls
            // the list.
            float axis = Mathf.Abs(d.y) >= Mathf.Abs(d.x) ? d.y : d.x;
            // Mathf.Sign(0) is 1, so without this return an empty event would scroll a full step
            // down.
            if (axis == 0f)
                return;

            // The pitch is floored at 1 px so a zero or negative spacing still moves the list.
            float rowPitch = Mathf.Max(RecipeScrollFixPlugin.Gui.m_recipeListSpace, 1f);
            // Read on every event, so config edits apply at once; the range is 0.25 to 10 rows.
            float targetPx = rowPitch * RecipeScrollFixPlugin.RowsPerNotch.Value;

            // ScrollRect.OnScroll multiplies the delta by scrollSensitivity.
            // Every notch will therefore move exactly targetPx, whatever the pitch.
            float sensitivity = Mathf.Max(__instance.scrollSensitivity, 0.0001f);

            if (RecipeScrollFixPlugin.DebugLog.Value)
                RecipeScrollFixPlugin.Log.LogInfo("raw scrollDelta=" + d + " -> " +
                                                  (Mathf.Sign(axis) * targetPx) + "px (sens " + sensitivity + ")");

            // Each event maps to one fixed step whatever its raw size. Example: spacing 32, 2
            // rows, sensitivity 16 gives a delta of ±4.
            data.scrollDelta = new Vector2(0f, Mathf.Sign(axis) * targetPx / sensitivity);
        }
    }
}
