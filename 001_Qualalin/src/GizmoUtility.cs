/*
 * Static helpers that draw a circle in the XY plane and a four-pronged arrowhead with Unity gizmo
 * lines.
 */
using UnityEngine;

public class GizmoUtility
{
    public static void DrawCircle(Vector3 position, float radius, Color color)
    {
        Gizmos.color = color;
        int n = 60;
        for (int i = 0; i < n; i++)
        {
            // 360 / n is integer division, giving 6 degrees for n = 60; the 60 segments close the
            // circle only because 60 divides 360.
            float t1 = Mathf.Deg2Rad * i * (360 / n);
            float t2 = Mathf.Deg2Rad * (i + 1) * (360 / n);
            Gizmos.DrawLine(new Vector3(Mathf.Cos(t1), Mathf.Sin(t1), 0.0f) * radius + position, new Vector3(Mathf.Cos(t2), Mathf.Sin(t2), 0.0f) * radius + position);
        }
    }
    public static void DrawArrow(Vector3 beginPosition, Vector3 direction, Color color)
    {
        // A zero direction is skipped, since LookRotation needs a nonzero vector.
        if (direction.magnitude <= 0) return;

        const float armLength = 0.25f;
        const float deg = 20f;
        Vector3 endPosition = beginPosition + direction;
        // Each prong is the reversed direction tilted 20 degrees, two about the x axis and two
        // about the y axis, forming a cone at the tip.
        Vector3 lf = Quaternion.LookRotation(direction) * Quaternion.Euler(deg, 0, 0) * Vector3.back;
        Vector3 rt = Quaternion.LookRotation(direction) * Quaternion.Euler(-deg, 0, 0) * Vector3.back;
        Vector3 up = Quaternion.LookRotation(direction) * Quaternion.Euler(0, deg, 0) * Vector3.back;
        Vector3 down = Quaternion.LookRotation(direction) * Quaternion.Euler(0, -deg, 0) * Vector3.back;

        Gizmos.color = color;
        Gizmos.DrawLine(beginPosition, endPosition);
        // Prongs are 0.25 of the shaft length, e.g. a direction of length 4 gives prongs of length
        // 1.
        Gizmos.DrawLine(endPosition, endPosition + lf * armLength * direction.magnitude);
        Gizmos.DrawLine(endPosition, endPosition + rt * armLength * direction.magnitude);
        Gizmos.DrawLine(endPosition, endPosition + up * armLength * direction.magnitude);
        Gizmos.DrawLine(endPosition, endPosition + down * armLength * direction.magnitude);
    }
}
