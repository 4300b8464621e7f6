/*
 * Traces and draws a guide line for how something would travel along the ground from this object.
 * Starting below the spawn point, it steps sideways along dir, reverses at walls and drops over
 * ledges, adding one point per frame up to pointsLimit points. Points go into a fixed array that
 * the Vectrosity line draws every Update, and the line fades in as the path grows.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class visualFlow : MonoBehaviour
{
    public Color color;
    Color lerpColor;

    public GameObject spawnPoint;
    public Vector3 startDir;
    public Vector3 dir;

    public Vectrosity.VectorLine flowLine;
    public Vectrosity.VectorLine flowLine2;
    public System.Collections.Generic.List<Vector3> flowPointsTracked = new System.Collections.Generic.List<Vector3>();
    public Vector3[] flowPoints;
    public int pointsLimit = 50;

    /// <summary>
    /// Layer mask used by every raycast and linecast in this component.
    /// </summary>
    LayerMask layers = 427008;

    RaycastHit hit;
    RaycastHit hit2;
    /// <summary>
    /// Also the count of points added so far, so flowPointsTracked[step - 1] is always the latest
    /// point.
    /// </summary>
    public int step; //index for drawing tracked spot

    public void Update()
    {
        if (flowLine != null)
            flowLine.Draw3D();
    }

    public void OnEnable()
    {
        spawnPoint = gameObject;
        // Every vertex starts at the spawn position, so the line stays collapsed until points are
        // traced.
        flowPoints = new Vector3[pointsLimit];
        for (int i = 0; i < flowPoints.Length; i++)
            flowPoints[i] = spawnPoint.transform.position;

        lerpColor = color;
        lerpColor.a = 0;
        // Destroys the previous line's object before a new one replaces it on re-enable.
        if (flowLine != null) Destroy(flowLine.vectorObject);
        flowLine = new Vectrosity.VectorLine("flowLine", flowPoints, lerpColor, null, 2.0f, Vectrosity.LineType.Continuous);
        flowLine.active = false;
        StartCoroutine("FindFlow");
    }

    public IEnumerator FindFlow()
    {
        yield return null;
        flowLine.vectorObject.transform.parent = stage.instance.gameObject.transform;
        // If the line is already showing, it fades out over half a second (t grows by twice
        // deltaTime) before the path is traced again.
        if (flowLine.active)
        {
            float t = 0;
            while (t < 1)
            {
                lerpColor.a = 1 - t;
                flowLine.SetColor(lerpColor);
                t += Time.deltaTime * 2;
                yield return null;
            }
        }
        else
        {
            flowLine.active = true;
        }

        yield return null;
        step = 0;
        Vector3 nextPoint = Vector3.zero;

        dir = startDir;
        flowPointsTracked.Clear();
        AddPoint(spawnPoint.transform.position);
        // AddPoint has just made step 1, so this casts straight down from the spawn point, up to
        // 20 units.
        if (Physics.Raycast(flowPointsTracked[step - 1], -Vector3.up, out hit, 20.0f, layers))
        {
            nextPoint = hit.point + Vector3.up * 0.006f;
            AddPoint(nextPoint);
        }
        else
        {
            Debug.Log("cannot find the ground");
            yield break;
        }

        while (step < pointsLimit)
        {
            nextPoint = flowPointsTracked[step - 1] + dir * 0.2f; //create next point to check

            // Normal case: the path ahead is open and ground lies within 0.2 below the new point.
            if (StepLookDown(flowPointsTracked[step - 1], nextPoint))
            {
                AddPoint(nextPoint);
            }
            else if (Physics.Linecast(flowPointsTracked[step - 1], nextPoint, out hit, layers))
            {
                // A wall was hit: the point stops just short of it and the direction turns around.
                nextPoint = hit.point - dir * 0.006f;
                AddPoint(nextPoint);
                dir *= -1;
            }
            else  //new place we have to find ground
            {
                nextPoint = FindEdge(flowPointsTracked[step - 1], nextPoint);
                AddPoint(nextPoint);

                if (Physics.Raycast(nextPoint + dir * 0.05f, -Vector3.up, out hit, 20.0f, layers))
                {
                    bool ground2 = Physics.Raycast(nextPoint + dir * 0.4f, -Vector3.up, out hit2, 20.0f, layers);
                    // If the ground just past the edge and the ground 0.4 further out differ in
                    // height by more than 0.2, a point in the air is added before dropping onto
                    // the far ground; otherwise the path drops straight down near the edge, 0.05
                    // back along x.
                    if (ground2 && Mathf.Abs(hit.point.y - hit2.point.y) > 0.2f)
                    {
                        nextPoint += dir * 0.4f;
                        AddPoint(nextPoint);
                        nextPoint = hit2.point + Vector3.up * 0.006f;
                    }
                    else
                        nextPoint = hit.point + new Vector3(-dir.x * 0.05f, 0.006f, 0);
                    AddPoint(nextPoint);
                }
                else
                {
                    Debug.Log("cannot find the ground");
                    yield break;
                }
            }

            // Opacity follows progress, e.g. step 25 of 50 gives alpha 0.5.
            lerpColor.a = (float)step / pointsLimit;
            flowLine.SetColor(lerpColor);
            yield return null;
        }
        flowLine.SetColor(color);
    }

    public void AddPoint(Vector3 pt)
    {
        // Points past the array's end are ignored; the rest of the array is filled with pt so
        // unused vertices sit on the last point.
        if (step < flowPoints.Length)
        { 
            flowPoints[step] = pt;
            flowPointsTracked.Add(pt);
            step++;

            //fill the rest of the indices with last set point
            for (int i=step; i<pointsLimit; i++)
                flowPoints[i] = pt;
        }
    }


    public bool StepLookDown( Vector3 start, Vector3 end)
    {
        // True when nothing blocks the segment from start to end and ground lies within 0.2 below
        // end.
        return !Physics.Linecast(start, end, layers) && Physics.Raycast(end, -Vector3.up, 0.2f, layers);
    }

    public Vector3 FindEdge(Vector3 start, Vector3 end)
    {
        // Starts at the midpoint, or at start if the midpoint has no ground beneath, then moves
        // along x in steps of 0.01 times dir.x until no ground lies within 0.2 below.
        Vector3 output = Vector3.Lerp(start, end, 0.5f);
        float offsetAmmount = 0.01f;

        if (!Physics.Raycast(output, -Vector3.up, 0.2f, layers))
            output = start;

        while (true)
        {
            output.x += offsetAmmount * dir.x;
            if (!Physics.Raycast( output, -Vector3.up, 0.2f, layers ))
            {
                break;
            }
        }
        return output;
    }
}
