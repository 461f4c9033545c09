// Stand-in for the game that hosts the mod: a plain version of the staff classes the patches
// touch, written from their calls in Workers.cs, plus what a host needs to drive them.
using System.Collections.Generic;
using System.Globalization;

public class WorkerData
{
    public float restockTime;
    public float checkoutTime;
    public float walkSpeed;
    public float costPerDay;

    public string GetSalaryCostText()
    {
        return "$" + costPerDay.ToString("0.00", CultureInfo.InvariantCulture) + " per day";
    }
}

public class Worker
{
    public float m_RestockTime;
    public float m_ScanItemTime;
    public float m_GiveChangeTime;
    private float m_ExtraSpeedMultiplier;
    private readonly WorkerData m_Data;

    public Worker(WorkerData data)
    {
        m_Data = data;
    }

    public float WalkSpeedMultiplier
    {
        get { return m_ExtraSpeedMultiplier; }
    }

    public WorkerData GetWorkerData()
    {
        return m_Data;
    }

    // A worker reads its attributes again whenever it takes up a task.
    public void PickTask()
    {
        EvaluateWorkerAttribute();
        EvaluateTaskLevelStat();
    }

    internal void EvaluateWorkerAttribute()
    {
        m_RestockTime = m_Data.restockTime;
        m_ScanItemTime = m_Data.checkoutTime;
        m_GiveChangeTime = m_Data.checkoutTime;
        m_ExtraSpeedMultiplier = m_Data.walkSpeed;
    }

    // Task levels are not modelled here, so this evaluation changes nothing.
    private void EvaluateTaskLevelStat()
    {
    }
}

public class WorkerManager
{
    public float m_TotalSalaryCost;
    private readonly List<Worker> m_Workers = new List<Worker>();

    public Worker Hire(WorkerData data)
    {
        Worker worker = new Worker(data);
        m_Workers.Add(worker);
        worker.EvaluateWorkerAttribute();
        return worker;
    }

    public float BillDay()
    {
        EvaluateSalaryCost();
        return m_TotalSalaryCost;
    }

    private void EvaluateSalaryCost()
    {
        m_TotalSalaryCost = 0f;
        foreach (Worker worker in m_Workers)
        {
            m_TotalSalaryCost += worker.GetWorkerData().costPerDay;
        }
    }
}

public static class WorkerInteractUIScreen
{
    public static string SalaryText;
    public static float SalaryNumber;

    public static void OpenScreen(Worker worker)
    {
        SalaryText = worker.GetWorkerData().GetSalaryCostText();
        SalaryNumber = worker.GetWorkerData().costPerDay;
    }
}

// The co-op session this copy of the game is in, if any.
public static class CoopSession
{
    public static bool IsConnected;
    public static bool IsHost;
}
