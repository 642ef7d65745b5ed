/*
 * Declares a data-free marker attribute that Unity property drawers can key on.
 */
using UnityEngine;

public class QHierarchyNullableAttribute : PropertyAttribute
{
    public QHierarchyNullableAttribute()
    {
    }
}
