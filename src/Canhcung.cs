/*
 * Each frame, draws a thin LineRenderer through tagetdich, taget and taget2, in that order.
 */
using UnityEngine;

public class Canhcung : MonoBehaviour
{
    public GameObject taget;
    public GameObject taget2;
    public GameObject tagetdich;
    public LineRenderer lineRenderer;
    public Color c1 = Color.yellow;
    public Color c2 = Color.red;
    /// <summary>
    /// Must be at least 3, because Update writes three points into an array of this size.
    /// </summary>
    public int lengthOfLineRenderer = 3;
    Vector3[] points;
    void Start()
    {
        lineRenderer.SetWidth(0.04f, 0.04f);
        lineRenderer.SetVertexCount(lengthOfLineRenderer);
        points = new Vector3[lengthOfLineRenderer];

    }

    // Update is called once per frame
    void Update()
    {
        points[0] = tagetdich.transform.position;
        points[1] = taget.transform.position;
        points[2] = taget2.transform.position;
        lineRenderer.SetPositions(points);
    }
   
}
