/*
 * Torch the hero carries. PlayerInit lights it at the top level with default energy. Update burns
 * energy every caculateCycle seconds and drops one level whenever energy falls below the current
 * level's lower bound. SupplementEnergy adds energy up to energyUpLimit and recomputes the level.
 */
using UnityEngine;
using DG.Tweening;

public class Firebrand : BaseHeroProp
{
    [Header("能量值上限")]
    [SerializeField]
    private float energyUpLimit = 200;
    [Header("初始能量值")]
    [SerializeField]
    private float defaultEnergy = 100f;
    [Header("每秒消耗能量值")]
    [SerializeField]
    private float energyCostPerSecond = 1f;
    [Header("计算周期(单位：秒)")]
    [SerializeField]
    private float caculateCycle = .2f;
    [Header("每个等级的能量值下限(从低到高)")]
    [SerializeField]
    private float[] levelPoints = { 0, 20, 40, 60, 80 };

    /// <summary>
    /// Broadcasts FIREBRAND_ON or FIREBRAND_OFF on every set, even when the value is unchanged.
    /// </summary>
    public bool IsLighting { get => _IsLighting;
        set {
            _IsLighting = value;
            if (value)
            {
                EventCenter.Broadcast(EventType.FIREBRAND_ON);
            }
            else
            {
                EventCenter.Broadcast(EventType.FIREBRAND_OFF);
            }
        } }

    private float unitEnergy;
    private float currentEnergy;
    private int currentLevel;
    private bool _IsLighting;
    private float fTimer;
    protected override void PlayerInit()
    {
        IsLighting = true;
        currentLevel = levelPoints.Length - 1;
        currentEnergy = defaultEnergy;
        // Energy spent per cycle: 1 per second times .2 s gives .2 each cycle.
        unitEnergy = energyCostPerSecond * caculateCycle;
        fTimer = 0;
        EventCenter.Broadcast(EventType.HERO_GET_FIREBRAND);
    }

    void Update()
    {
        if (currentEnergy >= 0 && IsLighting)
        {
            fTimer += Time.deltaTime;
            if (fTimer >= caculateCycle)
            {
                // Keeps the remainder so long frames lose no time: a timer of 0.25 becomes 0.05.
                fTimer -= caculateCycle;
                currentEnergy -= unitEnergy;
                if (currentEnergy < levelPoints[currentLevel])
                {
                    currentLevel--;
                }
            }
        }
    }

    /// <summary>
    /// 火把能源补充机制,超过能量上限则不再添加
    /// </summary>
    public void SupplementEnergy(float energy)
    {
        if (energy <= 0)
        {
            return;
        }
        currentEnergy = Mathf.Clamp(currentEnergy + energy, 0, energyUpLimit);
        // Picks the highest index whose bound is below the energy, which relies on levelPoints
        // being ascending: 50 gives level 2, and exactly 40 gives level 1.
        for (int idx = 0; idx < levelPoints.Length; idx++)
        {
            if (currentEnergy > levelPoints[idx])
            {
                currentLevel = idx;
            }
        }
    }
}
