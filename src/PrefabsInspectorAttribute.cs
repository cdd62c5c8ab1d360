/*
 * Names the editor menus that open and add an inspector for a component type, under a group; it
 * has no effect when the game runs.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class PrefabsInspectorAttribute : Attribute
{
    public PrefabsInspectorAttribute(Type type, string openMenu, string addMenu, string group)
    {
    }
}
