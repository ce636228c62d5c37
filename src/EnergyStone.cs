/*
 * Energy pickup. Once moved onto the hero, it calls DarkEffect.OnAddEnergy and plays the energy
 * particles only if the hero has a Firebrand, then removes itself.
 */
using UnityEngine;

public class EnergyStone : BaseHeroProp
{
    [Header("补充的能量值")]
    [SerializeField]
    private float additionalTime = 100f;

    protected override void PlayerInit()
    {
        Firebrand firebrand = GetComponent<Firebrand>();
        if (firebrand != null)
        {
            DarkEffect.Instance.OnAddEnergy();
            Hero.Instance.PlayEngeryPar();
        }

        Destroy(this);
    }
}
