using UnityEngine;

/// <summary>
/// Holds a jagged grid of objects. Nothing is filled in here.
/// </summary>
public class CubeMap : MonoBehaviour
{
    public GameObject[][] grid;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
