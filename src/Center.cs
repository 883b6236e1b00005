/*
 * Each frame moves this object to the average position of the Points transforms, and skips the
 * frame when the list is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Center : MonoBehaviour
{
    public Vector3 MyPosition = Vector3.zero;
    public List<Transform> Points = null;

    private void Update()
    {
        if (Points == null || Points.Count == 0)
        {
            return;
        }

        // Points at (0,0,0) and (2,4,6) give (1,2,3).
        MyPosition = new Vector3(Points.Sum(x => x.position.x) / Points.Count,
                                Points.Sum(y => y.position.y) / Points.Count,
                                Points.Sum(z => z.position.z) / Points.Count);

        // Only x is checked before the position is written.
        if (float.IsInfinity(MyPosition.x))
        {
            return;
        }
        transform.position = MyPosition;
    }
}
