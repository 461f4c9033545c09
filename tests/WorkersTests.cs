using System.IO;
using System.Reflection;
using PotatoShopTweaks;
using Xunit;

// The patches share static state (the settings, the co-op flags), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WorkersTests
{
    // Starts the plug-in once, as the mod loader does, from a config file in a fresh folder.
    static WorkersTests()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, "BepInEx", "config"));
        File.WriteAllText(Path.Combine(folder, "BepInEx", "config", Plugin.Guid + ".cfg"),
            "[Workers]\nSpeed = 2\nWalk = 1.5\nSalary = 1.5\n");
        Directory.SetCurrentDirectory(folder);
        typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);
    }

    private readonly WorkerManager manager = new WorkerManager();

    private Worker Hire(float walk = 1.2f, float cost = 300f)
    {
        return manager.Hire(new WorkerData { restockTime = 2f, checkoutTime = 1.5f, walkSpeed = walk, costPerDay = cost });
    }

    [Fact]
    public void WorkSpeedDividesTheTimes()
    {
        Worker worker = Hire();
        Assert.Equal(new[] { 1f, 0.75f, 0.75f }, new[] { worker.m_RestockTime, worker.m_ScanItemTime, worker.m_GiveChangeTime });
    }

    [Fact]
    public void WalkSpeedMultipliesTheMovement()
    {
        Assert.Equal(3f, Hire(walk: 2f).WalkSpeedMultiplier);
    }

    // A guest keeps its values; the session's host scales them as when playing alone.
    [Fact]
    public void GuestKeepsTimesAndWalkButTheHostScales()
    {
        CoopSession.IsConnected = true;
        try
        {
            Worker guest = Hire(walk: 2f);
            Assert.Equal(new[] { 2f, 1.5f, 1.5f, 2f },
                new[] { guest.m_RestockTime, guest.m_ScanItemTime, guest.m_GiveChangeTime, guest.WalkSpeedMultiplier });
            CoopSession.IsHost = true;
            Assert.Equal(1f, Hire().m_RestockTime);
            // Evaluated values equal to those kept as a guest are scaled all the same.
            guest.PickTask();
            Assert.Equal(new[] { 1f, 3f }, new[] { guest.m_RestockTime, guest.WalkSpeedMultiplier });
        }
        finally
        {
            CoopSession.IsConnected = false;
            CoopSession.IsHost = false;
        }
    }

    // Start and the day's bill share one test: the file's Salary = 1.5 reaches the summed bill.
    [Fact]
    public void StartReadsTheConfigAndTheDayBillIsScaled()
    {
        Hire(cost: 300f);
        Hire(cost: 100f);
        Assert.Equal(600f, manager.BillDay());
    }

    [Fact]
    public void ContractLineIsScaledAndTheCostKept()
    {
        WorkerData data = Hire().GetWorkerData();
        Assert.Equal("$450.00 per day", data.GetSalaryCostText());
        Assert.Equal(300f, data.costPerDay);
    }

    [Fact]
    public void ScreenScalesOnceAndRestoresTheCost()
    {
        Worker worker = Hire();
        WorkerInteractUIScreen.OpenScreen(worker);
        Assert.Equal("$450.00 per day", WorkerInteractUIScreen.SalaryText);
        Assert.Equal(450f, WorkerInteractUIScreen.SalaryNumber);
        Assert.Equal(300f, worker.GetWorkerData().costPerDay);
    }

    // Picking a task evaluates the attributes afresh, then the task level, which changes nothing.
    [Fact]
    public void ReevaluationNeitherDividesAgainNorCompounds()
    {
        Worker worker = Hire(walk: 2f);
        worker.PickTask();
        Assert.Equal(new[] { 1f, 0.75f, 3f }, new[] { worker.m_RestockTime, worker.m_GiveChangeTime, worker.WalkSpeedMultiplier });
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(-2f)]
    public void ZeroOrNegativeSpeedAndWalkLeaveTheValues(float multiplier)
    {
        Plugin.WorkerWorkSpeed.Value = multiplier;
        Plugin.WorkerWalkSpeed.Value = multiplier;
        try
        {
            Worker worker = Hire(walk: 2f);
            Assert.Equal(new[] { 2f, 1.5f, 2f }, new[] { worker.m_RestockTime, worker.m_ScanItemTime, worker.WalkSpeedMultiplier });
        }
        finally
        {
            Plugin.WorkerWorkSpeed.Value = 2f;
            Plugin.WorkerWalkSpeed.Value = 1.5f;
        }
    }
}
