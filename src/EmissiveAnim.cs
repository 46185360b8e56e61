using UnityEngine;

public class EmissiveAnim : MonoBehaviour
{
    public float floor = 0.3f;
    public float ceiling = 0.8f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Renderer renderer = GetComponent<Renderer>();
        Material material = renderer.material;

        float emission = floor + Mathf.PingPong(Time.time, ceiling - floor);

        Color baseColor = Color.white;

        // Converted to gamma space before scaling white, so the emission colour matches the linear
        // ramp.
        Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);


        material.SetColor("_EmissionColor", finalColor);
    }
}
