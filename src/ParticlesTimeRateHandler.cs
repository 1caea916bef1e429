using UnityEngine;

public class ParticlesTimeRateHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the simulation speed on every child particle system, including inactive ones only if
    /// GetComponentsInChildren returns them.
    /// </summary>
    public void setTimeRate(float rate)
    {
        foreach(ParticleSystem ps in transform.GetComponentsInChildren<ParticleSystem>())
        {
            var main = ps.main;
            main.simulationSpeed = rate;
        }
    }
}
