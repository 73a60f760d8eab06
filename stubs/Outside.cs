// Stand-ins for the outside code the scripts call: iTween's path point (a small working replacement),
// the volumetric light renderer (a renderer's component, not rebuilt) and Boo's shell helper.
using System.Diagnostics;
using UnityEngine;

public class iTween
{
    // The point at a fraction along a Catmull-Rom spline through every point of the path; each section between two
    // points takes an equal share, and a control point beyond each end is mirrored from its neighbour.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        int n = path.Length;
        Vector3[] p = new Vector3[n + 2];
        System.Array.Copy(path, 0, p, 1, n);
        p[0] = path[0] * 2 - path[1];
        p[n + 1] = path[n - 1] * 2 - path[n - 2];
        float t = Mathf.Clamp01(percent) * (n - 1);
        int i = Mathf.Min((int)t, n - 2);
        float u = t - i;
        Vector3 a = p[i], b = p[i + 1], c = p[i + 2], d = p[i + 3];
        return 0.5f * ((-a + 3 * b - 3 * c + d) * (u * u * u) + (2 * a - 5 * b + 4 * c - d) * (u * u) + (c - a) * u + 2 * b);
    }
}

public class VolumetricLightRenderer : MonoBehaviour { }

namespace Boo.Lang
{
    public static class Builtins
    {
        // Starts the program with the arguments, waits for it to end and returns what it wrote to standard output.
        public static string shell(string filename, string arguments)
        {
            using Process process = Process.Start(new ProcessStartInfo(filename, arguments) { RedirectStandardOutput = true, UseShellExecute = false });
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
