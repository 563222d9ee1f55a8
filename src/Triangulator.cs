/*
 * Splits a simple 2D polygon into triangles by ear clipping and returns vertex indices, three per
 * triangle. Triangulate uses the sign of Area to walk the vertices counter-clockwise. For each
 * corner it tries, Snip checks that the corner turns left and that InsideTriangle finds no other
 * remaining vertex inside it. A corner that passes is recorded and its middle vertex is removed.
 * Fewer than 3 points give an empty array, and 2*nv tries in a row without a cut return the
 * triangles found so far.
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
        List<int> indices = new List<int>(); // 返回结果

        // 顶点数量
        int n = m_points.Count;
        if(n < 3)
            return indices.ToArray();

        // 构建顶点索引表
        // 如果面积为正（逆时针），直接构建。 
        // 否则逆序构建，这样可以始终保证是以逆时针顺序进行三角划分。
        int[] V = new int[n];
        // Clockwise input is indexed backwards; with 4 points, V becomes 3,2,1,0. This way Snip's
        // left-turn test always matches the walking order.
        if(Area() > 0)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for(int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        // 初始化剩余顶点个数 nv，每剪掉1个点时 nv 就会 -1
        int nv = n;

        // 无限循环检查保护器
        // 加入 2*nv 次无限循环检查，避免出错
        int count = 2 * nv;
        for (int m = 0, v = nv - 1; nv > 2; )
        {
            // 如果已经循环了 2 * nv 次，则必定出错，跳出循环
            if ((count--) <= 0)
            {
                return indices.ToArray();
            }

            // 获取连续的3个点
            // 其中的 u->v 可能是一个可以剪掉的2个点
            // 最开始 v=nv-1 将 v 初始化为最后一个点
            int u = v; if (nv <= u) u = 0; // 前一个点
            // u takes the previous v, so the window slides one vertex per pass after a failed
            // Snip; each index wraps to 0 past nv.
            v = u + 1; if (nv <= v) v = 0; // 当前点
            int w = v + 1; if (nv <= w) w = 0; // 后一个点

            // 以 u, v, w 开始,nv 为m_count 即剪掉了 v
            if (Snip(u, v, w, nv, V))
            {
                // A, B, C 为实际的三角形点索引
                int A = V[u];
                int B = V[v];
                int C = V[w];

                // 记录找到的三角形的3个顶点
                indices.Add(A);
                indices.Add(B);
                indices.Add(C);
                m++;

                // 剪掉已确定三角形中间的顶点
                for (int s = v, t = v + 1; t < nv; s++, t++)
                {
                    // Shifting the rest of V left removes v, so the same v position now names the
                    // next vertex; for example, V = 0,1,2,3 with v = 1 becomes 0,2,3.
                    V[s] = V[t];
                }

                // 减掉 nv
                nv--;
                
                // 重置无限循环的保护器
                count = 2 * nv;
            }
        }
        // Reversing the whole list also reverses the vertex order within each triangle, which
        // flips its winding.
        indices.Reverse();

        return indices.ToArray();
    }


    // 返回2D多边形的区域面积
    // 当点都是逆时针时，返回一个大于0的值。否则返回一个小于0的值。
    private float Area()
    {
        int n = m_points.Count;
        float A = 0.0f;

        for (int v1 = n - 1, v2 = 0; v2 < n; v1 = v2++)
        {
            Vector2 pval = m_points[v1];
            Vector2 qval = m_points[v2];
            A += pval.x * qval.y - qval.x * pval.y;
        }

        // The shoelace sum equals twice the signed area, hence the halving; the square
        // (0,0),(1,0),(1,1),(0,1) sums to 2, giving 1.
        return A * 0.5f;
    }

    /// <summary>
    /// A corner is an ear only if the turn at v is left by more than Mathf.Epsilon, so collinear
    /// and reflex corners fail, and no other remaining vertex lies in the triangle or on its edges.
    /// </summary>
    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];

        // 如果中间点反向，则一定不是三角形
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        // 后面的循环检查 u,v,w 确定的三角形是否包含其他点
        // 如果包含则不是三角形
        for (p = 0; p < n; p++)
        {
            // Skips by position in V, not by coordinates, so a duplicate of a corner point
            // elsewhere in the ring counts as inside and blocks the cut.
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }


    // 判断点P是否在三角形 A, B, C 内（含边上）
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

        // Each cross product is non-negative when P lies left of an edge or on it, so points on an
        // edge or a corner count as inside.
        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
