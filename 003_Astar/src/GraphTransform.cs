using System;
using Unity.Mathematics;
using UnityEngine;
using Utility;
using Math = System.Math;
using static Unity.Mathematics.math;

/// <summary>
/// Structure for handling graph transformations.
/// It also preserves the inverse transformation which is important for
/// accuracy (compared to calculating the inverse when needed).
/// </summary>
public class GraphTransform
{
    public readonly bool identity;
    public readonly bool onlyTranslational;

    readonly Matrix4x4 m_Matrix;
    readonly Matrix4x4 m_InverseMatrix;
    readonly Vector3 m_Up;
    readonly Vector3 m_Translation;
    readonly int3 m_I3Translation;

    readonly Quaternion m_Rotation;
    readonly Quaternion m_InverseRotation;

    public GraphTransform(Matrix4x4 matrix)
    {
        m_Matrix = matrix;
        m_InverseMatrix = matrix.inverse;
        identity = matrix.isIdentity;

        //Only translational if a matrix
        //does not have any rotation or scale.
        onlyTranslational = MatrixIsTranslational(m_Matrix);

        // Normalized, so scale in the matrix does not change the length of the up vector.
        m_Up = matrix.MultiplyVector(Vector3.up).normalized;
        m_Translation = m_Matrix.MultiplyPoint3x4(Vector3.zero);
        // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        m_I3Translation = new int3((int)Math.Round(m_Translation.x), (int)Math.Round(m_Translation.y), (int)Math.Round(m_Translation.z));


        // TransformVector reads onlyTranslational, so this must stay after that field is assigned.
        m_Rotation = Quaternion.LookRotation(TransformVector(Vector3.forward), TransformVector(Vector3.up));
        m_InverseRotation = Quaternion.Inverse(m_Rotation);
    }

    /// <summary>
    /// The first three columns must match the identity and m33 must be 1. Column 3, the
    /// translation, may hold anything.
    /// </summary>
    static bool MatrixIsTranslational(Matrix4x4 matrix)
    {
        return matrix.GetColumn(0) == new Vector4(1, 0, 0, 0) &&
               matrix.GetColumn(1) == new Vector4(0, 1, 0, 0) &&
               matrix.GetColumn(2) == new Vector4(0, 0, 1, 0) &&
               matrix.m33 == 1;
    }

    /// <summary>
    /// Multiplies a vector by the matrix.
    /// Note that this only applies the rotation and scaling, not the translation.
    /// </summary>
    public Vector3 TransformVector(Vector3 point)
    {
        if (onlyTranslational) return point;

        return m_Matrix.MultiplyVector(point);
    }

    /// <summary>
    /// Transforms a point by the inverse matrix.
    /// This applies the full transformation including translations.
    /// </summary>
    public Vector3 InverseTransform(Vector3 point)
    {
        // Subtracting the translation stands in for the inverse matrix only because there is no
        // rotation or scale.
        if (onlyTranslational) return point - m_Translation;

        return m_InverseMatrix.MultiplyPoint3x4(point);
    }

    public int3 InverseTransform(int3 point)
    {
        if (onlyTranslational) return point - m_I3Translation;

        // The int3 cast truncates toward zero, so 2.9 becomes 2 and -0.7 becomes 0.
        return (int3)(float3)m_InverseMatrix.MultiplyPoint3x4(new Vector3(point.x, point.y, point.z));
    }

    /// <summary>
    /// lhs.m_Matrix * rhs applies rhs first. A new transform is returned and neither operand
    /// changes.
    /// </summary>
    public static GraphTransform operator *(GraphTransform lhs, Matrix4x4 rhs)
    {
        return new GraphTransform(lhs.m_Matrix * rhs);
    }

    public static GraphTransform operator *(Matrix4x4 lhs, GraphTransform rhs)
    {
        return new GraphTransform(lhs * rhs.m_Matrix);
    }
}
