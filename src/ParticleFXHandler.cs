using UnityEngine;

public class ParticleFXHandler : MonoBehaviour
{
    private bool toDestroy = false;
    private ParticleSystem part;
    // Start is called before the first frame update
    void Start()
    {
        part = GetComponent<ParticleSystem>();
    }
 
    // Update is called once per frame
    void Update()
    {
        // Wait until the remaining particles fade before destroying.
        if (toDestroy && part.particleCount <= 0)
        {
            Destroy(gameObject);
        }      
    }

    public void startDestroy()
    {
        toDestroy = true;
        var em = part.emission;
        // Stops new particles; the emission struct writes through to the system.
        em.rateOverTime = 0f;
    }
}
