/*
 * Pulses the emission colour of the renderer's shared material on a sine wave around baseColor
 * times baseAmt, with swing baseColor times modAmt and rate modSpeed, in edit mode too. Every
 * renderer that shares the material pulses with it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Star : MonoBehaviour
{
    public float baseAmt = .5f;
    public float modAmt = .2f;
    public float modSpeed = .1f;

    float timer = 0f;

    public Color baseColor;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Material mat = this.GetComponent<Renderer>().sharedMaterial;
        timer += Time.deltaTime * modSpeed;
        Color newColor = baseColor * baseAmt + baseColor * modAmt * Mathf.Sin(timer);
        mat.SetColor("_EmissionColor", newColor);
    }
}
