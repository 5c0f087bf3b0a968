/*
 * Reads position, rotation and scale out of Unity Matrix4x4 and Unity.Mathematics float4x4
 * transform matrices, and returns copies with one of those parts overwritten. The float4x4 readers
 * convert to Matrix4x4 and reuse the same formulas. The float4x4 writers address the same elements
 * through columns, where cN.r is row r of column N, so c3.x is m03. Every writer edits a copy of
 * the struct argument and leaves the caller's matrix unchanged.
 */
using Unity.Mathematics;
using UnityEngine;
using float4x4 = Unity.Mathematics.float4x4;

public static class Matrix4x4Extension
{
    public static Quaternion GetRotation(this Matrix4x4 matrix4X4)
    {
        // The formula takes w from the trace and assumes 1 + trace is above zero. Scale on the
        // diagonal feeds straight into w, so it expects an unscaled rotation. A 90-degree turn
        // about z gives w ≈ 0.7071, w4 ≈ 2.828 and z = (1 - (-1)) / 2.828 ≈ 0.7071.
        var w = Mathf.Sqrt(1f + matrix4X4.m00 + matrix4X4.m11 + matrix4X4.m22) / 2;
        var w4 = (4 * w);
        var x = (matrix4X4.m21 - matrix4X4.m12) / w4;
        var y = (matrix4X4.m02 - matrix4X4.m20) / w4;
        var z = (matrix4X4.m10 - matrix4X4.m01) / w4;
        return new Quaternion(x, y, z, w);
    }

    public static Vector3 GetPosition(this Matrix4x4 matrix4X4)
    {
        // Translation sits in the fourth column, rows 0 to 2.
        var x = matrix4X4.m03;
        var y = matrix4X4.m13;
        var z = matrix4X4.m23;
        return new Vector3(x, y, z);

    }

    /// <summary>
    /// Takes the length of each column, so a rotation does not mix the axes of the scale.
    /// </summary>
    public static Vector3 GetScale(this Matrix4x4 matrix4X4)
    {
        // For a 90-degree turn about z with scale 2 on x, column 0 is (0, 2, 0), so x comes out as
        // 2.
        var x = Mathf.Sqrt(matrix4X4.m00 * matrix4X4.m00 + matrix4X4.m10 * matrix4X4.m10 + matrix4X4.m20 * matrix4X4.m20);
        var y = Mathf.Sqrt(matrix4X4.m01 * matrix4X4.m01 + matrix4X4.m11 * matrix4X4.m11 + matrix4X4.m21 * matrix4X4.m21);
        var z = Mathf.Sqrt(matrix4X4.m02 * matrix4X4.m02 + matrix4X4.m12 * matrix4X4.m12 + matrix4X4.m22 * matrix4X4.m22);
        return new Vector3(x, y, z);
    }

    public static Quaternion GetRotation(this float4x4 float4X4)
    {
        // An implicit conversion lets the Matrix4x4 element formulas apply unchanged.
        Matrix4x4 matrix4X4 = float4X4;
        var w = Mathf.Sqrt(1f + matrix4X4.m00 + matrix4X4.m11 + matrix4X4.m22) / 2;
        var w4 = (4 * w);
        var x = (matrix4X4.m21 - matrix4X4.m12) / w4;
        var y = (matrix4X4.m02 - matrix4X4.m20) / w4;
        var z = (matrix4X4.m10 - matrix4X4.m01) / w4;
        return new Quaternion(x, y, z, w);
    }
    public static Vector3 GetPosition(this float4x4 float4X4)
    {
        Matrix4x4 matrix4X4 = float4X4;
        var x = matrix4X4.m03;
        var y = matrix4X4.m13;
        var z = matrix4X4.m23;
        return new Vector3(x, y, z);

    }

    public static Vector3 GetScale(this float4x4 float4X4)
    {
        Matrix4x4 matrix4X4 = float4X4;
        var x = Mathf.Sqrt(matrix4X4.m00 * matrix4X4.m00 + matrix4X4.m10 * matrix4X4.m10 + matrix4X4.m20 * matrix4X4.m20);
        var y = Mathf.Sqrt(matrix4X4.m01 * matrix4X4.m01 + matrix4X4.m11 * matrix4X4.m11 + matrix4X4.m21 * matrix4X4.m21);
        var z = Mathf.Sqrt(matrix4X4.m02 * matrix4X4.m02 + matrix4X4.m12 * matrix4X4.m12 + matrix4X4.m22 * matrix4X4.m22);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Only the translation column is replaced. Rotation and scale are kept.
    /// </summary>
    public static Matrix4x4 Matrix4x4_Position(this Matrix4x4 matrix, Vector3 targetPos)
    {
        var target = matrix;
        target.m03 = targetPos.x;
        target.m13 = targetPos.y;
        target.m23 = targetPos.z;
        return target;
    }

    /// <summary>
    /// The angle is in degrees. This overwrites the 2x2 block for the chosen axis instead of
    /// multiplying, so existing rotation or scale in those cells is lost. Any axis other than right
    /// or up, such as a diagonal, takes the z branch.
    /// </summary>
    public static Matrix4x4 Matrix4x4_Rotation(this Matrix4x4 matrix, Vector3 axle, float angle)
    {
        var target = matrix;
        // 绕坐标轴旋转
        if (axle == Vector3.right)
        {
            // For 90 degrees about x, this gives m11 ≈ 0, m12 = -1, m21 = 1 and m22 ≈ 0.
            target.m11 = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.m12 = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m21 = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m22 = Mathf.Cos(angle * Mathf.Deg2Rad);
        }
        else if (axle == Vector3.up)
        {
            target.m00 = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.m02 = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m20 = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m22 = Mathf.Cos(angle * Mathf.Deg2Rad);
        }
        else // default along z
        {
            target.m00 = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.m01 = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m10 = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.m11 = Mathf.Cos(angle * Mathf.Deg2Rad);
        }

        return target;
    }

    /// <summary>
    /// Only the diagonal is written. On a rotated matrix this replaces the cosine terms rather than
    /// rescaling the columns.
    /// </summary>
    public static Matrix4x4 Matrix4x4_Scale(this Matrix4x4 matrix, Vector3 targetScale)
    {
        var target = matrix;
        target.m00 = targetScale.x;
        target.m11 = targetScale.y;
        target.m22 = targetScale.z;

        return target;
    }

    /// <summary>
    /// c3.x, c3.y and c3.z are the elements m03, m13 and m23.
    /// </summary>
    public static float4x4 Matrix4x4_Position(this float4x4 float4X4, Vector3 targetPos)
    {
        var target = float4X4;
        target.c3.x = targetPos.x;
        target.c3.y = targetPos.y;
        target.c3.z = targetPos.z;
        return target;
    }

    /// <summary>
    /// The column elements written here match the Matrix4x4 version element for element. For
    /// example, c2.y is m12.
    /// </summary>
    public static float4x4 Matrix4x4_Rotation(this float4x4 float4X4, Vector3 axle, float angle)
    {
        var target = float4X4;
        // 绕坐标轴旋转
        if (axle == Vector3.right)
        {
            target.c1.y = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.c2.y = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c1.z = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c2.z = Mathf.Cos(angle * Mathf.Deg2Rad);
        }
        else if (axle == Vector3.up)
        {
            target.c0.x = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.c2.x = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c0.z = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c2.z = Mathf.Cos(angle * Mathf.Deg2Rad);
        }
        else // default along z
        {
            target.c0.x = Mathf.Cos(angle * Mathf.Deg2Rad);
            target.c1.x = -Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c0.y = Mathf.Sin(angle * Mathf.Deg2Rad);
            target.c1.y = Mathf.Cos(angle * Mathf.Deg2Rad);
        }

        return target;
    }

    /// <summary>
    /// c0.x, c1.y and c2.z form the diagonal, the same cells as m00, m11 and m22.
    /// </summary>
    public static float4x4 Matrix4x4_Scale(this float4x4 float4X4, Vector3 targetScale)
    {
        var target = float4X4;
        target.c0.x = targetScale.x;
        target.c1.y = targetScale.y;
        target.c2.z = targetScale.z;

        return target;
    }
}
