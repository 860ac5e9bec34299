/*
 * Splits a simple polygon, given as ordered points whose x and y are used, into triangles returned
 * as a flat index list for a mesh. Triangulate uses the signed area to walk the vertices
 * counter-clockwise, then repeatedly clips an ear, three consecutive remaining vertices that turn
 * left with no other remaining vertex inside, until one triangle is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Triangulator
{
    private List<Vector3> points;

    public Triangulator(Vector3[] points_)
    {
        points = new List<Vector3>(points_);
    }

    public int[] Triangulate()
    {
        var indices = new List<int>();

        int n = points.Count;
        if (n < 3)
        {
            return indices.ToArray();
        }
        // V holds the original indices still in the polygon; a non-positive area reverses them so
        // the walk is counter-clockwise.
        int[] V = new int[n];
        if (Area() > 0)
        {
            for (int v = 0; v < n; v++)
            {
                V[v] = v;
            }
        }
        else
        {
            for (int v = 0; v < n; v++)
            {
                V[v] = n - 1 - v;
            }
        }

        int nv = n;

        // If 2·nv tries pass without a clip, as with collinear or self-crossing input, the loop
        // stops and returns the triangles found so far.
        int count = 2 * nv;

        for (int m = 0, v = nv - 1; nv > 2;)
        {
            if (0 >= count--)
            {
                break;
            }

            int u = v;
            if (nv <= u)
            {
                u = 0;
            };
            v = u + 1;
            if (nv <= v)
            {
                v = 0;
            };
            int w = v + 1;
            if (nv <= w)
            {
                w = 0;
            };

            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s, t;

                a = V[u];
                b = V[v];
                c = V[w];

                indices.Add(a);
                indices.Add(b);
                indices.Add(c);

                m++;

                // Shifting closes the gap left by the clipped middle vertex.
                for (s = v, t = v + 1; t < nv; s++, t++)
                {
                    V[s] = V[t];
                }

                nv--;

                count = 2 * nv;
            }
        }

        // Reversing turns each triangle clockwise, Unity's front-face order. For the unit square
        // 0..3 counter-clockwise, clips 3,0,1 then 1,2,3 are returned as 3,2,1,1,0,3.
        indices.Reverse();

        return indices.ToArray();
    }

    float Area()
    {
        int n = points.Count;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = points[p];
            Vector2 qval = points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = points[V[u]];
        Vector2 B = points[V[v]];
        Vector2 C = points[V[w]];
        // Mathf.Epsilon is the smallest positive float, so any left turn passes while reflex and
        // collinear corners are rejected.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return (false);
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return (false);
        }
        return (true);
    }

    bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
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

        // Points lying on an edge count as inside and block the ear.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
