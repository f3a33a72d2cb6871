using UnityEngine;

public class ColorSet : MonoBehaviour
{
    public MeshRenderer render;
    // Start is called before the first frame update
    void Start()
    {
        // Reading material gives this renderer its own material copy, so only this object turns
        // red.
        render.material.color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
