// Does the hosts' part: the mod loader creates the plug-in and Unity calls its Awake, then the
// game hires the workers given as restock,checkout,walk,costPerDay and bills the day.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PotatoShopTweaks;

CoopSession.IsConnected = args.Contains("--guest");
typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);

var manager = new WorkerManager();
foreach (string arg in args.Where(a => a != "--guest"))
{
    float[] v = arg.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    var data = new WorkerData { restockTime = v[0], checkoutTime = v[1], walkSpeed = v[2], costPerDay = v[3] };
    Worker worker = manager.Hire(data);
    worker.PickTask();
    string contract = data.GetSalaryCostText();
    WorkerInteractUIScreen.OpenScreen(worker);
    Console.WriteLine(FormattableString.Invariant(
        $"restock {worker.m_RestockTime} scan {worker.m_ScanItemTime} change {worker.m_GiveChangeTime} walk {worker.WalkSpeedMultiplier} | contract {contract} | screen {WorkerInteractUIScreen.SalaryText}, {WorkerInteractUIScreen.SalaryNumber} | costPerDay after {data.costPerDay}"));
}
Console.WriteLine(FormattableString.Invariant($"day's wages bill {manager.BillDay()}"));
