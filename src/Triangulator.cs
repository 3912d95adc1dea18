/*
 * Splits a simple polygon into triangles by ear clipping and returns vertex indices in groups of
 * three. The vertex order is first made counterclockwise using the signed area. The loop then
 * repeatedly finds three neighbouring vertices forming a convex corner with no other remaining
 * vertex inside. It emits that triangle and drops the middle vertex. Example: square
 * (0,0),(1,0),(1,1),(0,1) emits 3,0,1 then 1,2,3, and the final reversal returns 3,2,1,1,0,3.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class Triangulator
{
    private List<Vector2> m_points = new List<Vector2>();
 
    public Triangulator(Vector2[] points)
    {
        m_points = new List<Vector2>(points);
    }
 
    public int[] Triangulate()
    {
        List<int> indices = new List<int>();
 
        int n = m_points.Count;
        // Fewer than three points give an empty array.
        if (n < 3)
            return indices.ToArray();
 
        int[] V = new int[n];
        // V maps working positions to original indices; reversing it for clockwise input lets Snip
        // assume counterclockwise order.
        if (Area() > 0) {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }
 
        int nv = n;
        // count limits tries without finding an ear; after 2*nv failures, as with
        // self-intersecting or degenerate input, the triangles found so far are returned.
        int count = 2 * nv;
        int m = 0;
        int u = nv - 1;
        while (nv > 2)
        {
            if ((count--) <= 0)
            {
                return indices.ToArray();
            }
            // prev, u and w are three consecutive working positions with wraparound; each try
            // advances one position.
            int prev = u;
            if (nv <= prev) prev = 0;
            u = prev + 1;
            if (nv <= u) u = 0;
            int w = u + 1;
            if (nv <= w) w = 0;
            if (Snip(prev, u, w, nv, V))
            {
                int a = V[prev], b = V[u], c = V[w];
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;
                // Shifting left removes the ear tip V[u] while keeping the cyclic order of the
                // rest.
                for (int s = u, t = u + 1; t < nv; s++, t++)
                {
                    V[s] = V[t];
                }
                nv--;
                count = 2 * nv;
            }
        }
 
        // Reversal flips each triangle from counterclockwise to clockwise winding and reverses the
        // triangle order.
        indices.Reverse();
        return indices.ToArray();
    }
 
    private float Area()
    {
        // Shoelace formula: positive for counterclockwise points with y up; the unit square above
        // gives 1.
        int n = m_points.Count;
        float A = 0;
 
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
 
        return (A * 0.5f);
    }
 
    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];
 
        // A cross product below Epsilon means a reflex or collinear corner, which cannot be an
        // ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
 
        for (p = 0; p < n; p++)
        {
            // Only vertices still in the working list are tested, apart from the candidate's own
            // three.
            if ((p == u) || (p == v) || (p == w)) continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P)) return false;
        }
 
        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;
 
        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;
 
        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;
 
        // P is inside when it is left of or on every edge of the counterclockwise triangle;
        // boundary points count, so they also block the ear.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
