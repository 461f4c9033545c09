using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;

namespace PotatoShopTweaks
{
    // Three multipliers on staff:
    //   Speed  (work-action durations, skipped on co-op guests)
    //   Walk   (movement speed, skipped on co-op guests)
    //   Salary (per-day cost)
    //
    // The speed multiplier applies to the three work-action durations
    // (restock / scan / change) as a divisor, so 2.0 means twice as fast.
    // The walk multiplier scales the worker's movement speed.
    internal static class Workers
    {
        private static float GetWalk(Worker w) { return (float)ExtraSpeedField.GetValue(w); }
        private static void SetWalk(Worker w, float value) { ExtraSpeedField.SetValue(w, value); }

        // Speed and Walk snapshot-and-reapply.
        private static readonly FieldInfo ExtraSpeedField =
            AccessTools.Field(typeof(Worker), "m_ExtraSpeedMultiplier");

        // What Speed last wrote to each worker, since any other value is unscaled.
        private static readonly ConditionalWeakTable<Worker, StrongBox<Stats>> Written =
            new ConditionalWeakTable<Worker, StrongBox<Stats>>();

        [HarmonyPatch]
        internal static class Speed
        {
            private static IEnumerable<MethodBase> TargetMethods()
            {
                yield return AccessTools.Method(typeof(Worker), "EvaluateWorkerAttribute");
                yield return AccessTools.Method(typeof(Worker), "EvaluateTaskLevelStat");
            }

            private static void Prefix(Worker __instance, out Stats __state)
            {
                __state = Read(__instance);
            }

            private static void Postfix(Worker __instance, Stats __state)
            {
                // Guests keep the work and walk values they already have.
                if (Coop.IsGuest)
                {
                    return;
                }
                Stats now = Read(__instance);
                StrongBox<Stats> last = Written.GetOrCreateValue(__instance);
                float speed = Plugin.WorkerWorkSpeed.Value;
                float walk = Plugin.WorkerWalkSpeed.Value;

                // Each field is rewritten when the evaluated method changed it since the snapshot,
                // or it is not the value last written, as on a fresh worker. Otherwise a value
                // already divided on an earlier call would be divided again and keep shrinking.
                // Zero or negative multipliers are ignored, so nothing is divided by zero.
                if (speed > 0f && speed != 1f)
                {
                    if (now.Restock != __state.Restock || now.Restock != last.Value.Restock)
                    {
                        // With a restock time of 2.0 and a speed of 2.0, this gives 1.0.
                        __instance.m_RestockTime = last.Value.Restock = now.Restock / speed;
                    }
                    if (now.Scan != __state.Scan || now.Scan != last.Value.Scan)
                    {
                        __instance.m_ScanItemTime = last.Value.Scan = now.Scan / speed;
                    }
                    if (now.Change != __state.Change || now.Change != last.Value.Change)
                    {
                        __instance.m_GiveChangeTime = last.Value.Change = now.Change / speed;
                    }
                }

                if (walk > 0f && walk != 1f && (now.Walk != __state.Walk || now.Walk != last.Value.Walk))
                {
                    SetWalk(__instance, last.Value.Walk = now.Walk * walk);
                }
            }

            private static Stats Read(Worker w)
            {
                return new Stats
                {
                    Restock = w.m_RestockTime,
                    Scan = w.m_ScanItemTime,
                    Change = w.m_GiveChangeTime,
                    Walk = GetWalk(w),
                };
            }
        }

        // Day-total wages bill (m_TotalSalaryCost).
        [HarmonyPatch(typeof(WorkerManager), "EvaluateSalaryCost")]
        internal static class SalaryTotal
        {
            private static void Postfix(WorkerManager __instance)
            {
                float mul = Plugin.WorkerSalary.Value;
                if (mul != 1f)
                {
                    // This runs after the game sums the bill, so a total of 300 with a multiplier
                    // of 1.5 becomes 450.
                    __instance.m_TotalSalaryCost *= mul;
                }
            }
        }

        // Salary line in the worker-contract UI (WorkerData.GetSalaryCostText).
        [HarmonyPatch(typeof(WorkerData), "GetSalaryCostText")]
        internal static class SalaryText
        {
            /// <summary>
            /// NaN tells the Finalizer that the screen patch has already scaled this data. In that
            /// case it neither scales it a second time nor restores it.
            /// </summary>
            private static void Prefix(WorkerData __instance, out float __state)
            {
                if (Scaled.IsScaled(__instance))
                {
                    __state = float.NaN;
                    return;
                }
                __state = __instance.costPerDay;
                __instance.costPerDay *= Plugin.WorkerSalary.Value;
            }

            /// <summary>
            /// A finalizer runs even when the original method throws, so costPerDay is always put
            /// back after scaling.
            /// </summary>
            private static void Finalizer(WorkerData __instance, float __state)
            {
                if (!float.IsNaN(__state))
                {
                    __instance.costPerDay = __state;
                }
            }
        }

        // Same, in the worker-interact screen (WorkerInteractUIScreen.OpenScreen).
        [HarmonyPatch(typeof(WorkerInteractUIScreen), "OpenScreen")]
        internal static class SalaryScreen
        {
            private static void Prefix(Worker worker, out WorkerData __state)
            {
                // With a null worker, nothing is pushed and the Finalizer does nothing.
                __state = worker != null ? worker.GetWorkerData() : null;
                if (__state != null)
                {
                    Scaled.Push(__state);
                }
            }

            private static void Finalizer(WorkerData __state)
            {
                if (__state != null)
                {
                    Scaled.Pop(__state);
                }
            }
        }

        // Scale costPerDay up-front and restore by saved value (not exact
        // inverse) so the screen never holds a scaled value past Pop.
        private static class Scaled
        {
            private static readonly Dictionary<WorkerData, float> originals
                = new Dictionary<WorkerData, float>();

            internal static bool IsScaled(WorkerData data)
            {
                return originals.ContainsKey(data);
            }

            internal static void Push(WorkerData data)
            {
                // A second Push keeps the first saved value. Overwriting it would store an
                // already-scaled cost as the original.
                if (originals.ContainsKey(data))
                {
                    return;
                }
                originals[data] = data.costPerDay;
                data.costPerDay *= Plugin.WorkerSalary.Value;
            }

            internal static void Pop(WorkerData data)
            {
                float prior;
                if (originals.TryGetValue(data, out prior))
                {
                    // Restoring the saved value instead of dividing by the multiplier still works
                    // when the multiplier is 0, and float rounding does not drift.
                    data.costPerDay = prior;
                    originals.Remove(data);
                }
            }
        }

        internal struct Stats
        {
            public float Restock;
            public float Scan;
            public float Change;
            public float Walk;
        }
    }
}
