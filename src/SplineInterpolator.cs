using UnityEngine;

/// <summary>
/// Moves its object through points on a Catmull-Rom curve at speed units a second, facing the way
/// it goes. At the last point it stops and endPath turns true. pause() holds it still for
/// pauseTime seconds, and each call starts the hold again.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
    public Vector3[] points;
    public float speed = 4;
    public float pauseTime = 2;
    public bool endPath;

    private int segment;
    private float t;
    private float pauseCounter;

    public void pause()
    {
        pauseCounter = pauseTime;
    }

    void Update()
    {
        if (points == null || endPath)
        {
            return;
        }
        if (pauseCounter > 0)
        {
            pauseCounter -= Time.deltaTime;
            return;
        }

        // t runs 0 to 1 along each segment, at about speed over its chord.
        t += speed * Time.deltaTime / Vector3.Distance(points[segment], points[segment + 1]);
        if (t >= 1)
        {
            t -= 1;
            segment++;
        }
        if (segment >= points.Length - 1)
        {
            endPath = true;
            transform.position = points[points.Length - 1];
            return;
        }

        Vector3 p0 = points[segment > 0 ? segment - 1 : 0];
        Vector3 p1 = points[segment];
        Vector3 p2 = points[segment + 1];
        Vector3 p3 = points[segment + 2 < points.Length ? segment + 2 : segment + 1];
        Vector3 next = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t)
            + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        transform.LookAt(next);
        transform.position = next;
    }
}
