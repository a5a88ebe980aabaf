/*
 * Extends iTweenPath with per-node speeds, a random offset range and a closed flag. It also keeps
 * a static table of points sampled from a named path. MakePathMap fills that table. GetSpeed finds
 * a path by its lower-cased name and returns its speeds, or null when no path has that name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Pixelplacement/iTweenPathExtand")]
public class iTweenPathExtand : iTweenPath
{
    public Dictionary<int, Transform> nodeLinked;
    public List<float> nodeSpeed;
    public Vector4 randomRange;
    public bool isClosedPath;

    public iTweenPathExtand()
    {
        // New instances start with two node speeds of 1.0.
        nodeSpeed = new List<float>();
        nodeSpeed.Add(1.0f);
        nodeSpeed.Add(1.0f);
    }

    static public Vector3[] pathMap;

    public static void MakePathMap(string path)
    {
        if (pathMap == null)
        {
            // The table is allocated once and overwritten by each later call.
            pathMap = new Vector3[1000];
        }

        var vectorPath = GetPath(path);
        for (int i = 0; i < 1000; i++)
        {
            // Samples at 0, 0.001 and so on up to 0.999; the end point 1.0 is not included.
            pathMap[i] = iTween.PointOnPath(vectorPath, i / 1000.0f);
        }
    }

    public float[] getMySpeed()
    {
        return this.nodeSpeed.ToArray();
    }

    public Vector3 pointOnPathInLocal(Vector3[] path, float percent)
    {
        Vector3 globalPos = iTween.PointOnPath(path, percent);
        return (globalPos - this.transform.position);
    }

    public Vector3[] getPathRandomMove(float zOffset = 0)
    {
        Vector3[] path = getMyPath();

        // A random x is picked in [x, z] and a random y in [y, w], then the path is shifted so the
        // object's position lands on that point. An object at (5, 0) with pick (2, 1) gives diff
        // (3, -1), so each point moves by x - 3 and y + 1.
        Vector2 randomCircleSize = new Vector2(Random.Range(randomRange.x, randomRange.z), Random.Range(randomRange.y, randomRange.w));
        Vector2 diff = new Vector2(this.transform.position.x - randomCircleSize.x, this.transform.position.y - randomCircleSize.y);

        for (int i = 0; i < path.Length; i++)
        {
            path[i] = new Vector3(path[i].x - diff.x, path[i].y - diff.y, path[i].z + zOffset);
        }

        return path;
    }

    static public float[] GetSpeed(string requestedName)
    {
        // Names are lower-cased before the lookup.
        requestedName = requestedName.ToLower();
        if (paths.ContainsKey(requestedName))
        {
            return (paths[requestedName] as iTweenPathExtand).nodeSpeed.ToArray();
        }
        else
        {
            Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
            return null;
        }
    }
}
