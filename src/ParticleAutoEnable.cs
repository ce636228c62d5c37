/*
 * Deactivates its own GameObject in the first Update in which every ParticleSystem on it or its
 * children reports stopped.
 */
using UnityEngine;

public class ParticleAutoEnable : MonoBehaviour
{
    private ParticleSystem[] particleSystems;
    void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        // Starts true, so an object with no particle systems is deactivated on its first Update.
        bool isStop = true;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (!particleSystems[i].isStopped)
            {
                isStop = false;
            }
        }
        if (isStop)
        {
            gameObject.SetActive(false);
        }
    }
}
