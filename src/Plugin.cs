using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;

namespace PotatoShopTweaks
{
    [BepInPlugin(Guid, "PotatoShopTweaks", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        public const string Guid = "potatoshoptweaks";

        public static ConfigEntry<float> WorkerWorkSpeed;
        public static ConfigEntry<float> WorkerWalkSpeed;
        public static ConfigEntry<float> WorkerSalary;

        // The mod loader creates the plug-in and Unity calls Awake once, so the patches are
        // applied once; applying them twice would scale everything twice.
        private void Awake()
        {
            WorkerWorkSpeed = Config.Bind("Workers", "Speed", 1f, "Divides restock, scan and change times; 2 is twice as fast.");
            WorkerWalkSpeed = Config.Bind("Workers", "Walk", 1f, "Multiplies the staff's walking speed.");
            WorkerSalary = Config.Bind("Workers", "Salary", 1f, "Multiplies the staff's salary per day.");
            new Harmony(Guid).PatchAll();
        }
    }
}
