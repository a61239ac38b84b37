/*
 * Node editor vocabulary: connection draw styles, context kinds, connection type descriptions,
 * canvas type entries and node sides.
 */
using System;
using UnityEngine;

namespace NodeEditorFramework
{
    public enum ConnectionDrawMethod
    {
        Bezier,
        StraightLine
    }

    public enum ContextType
    {
        Node,
        NodeKnob,
        Canvas,
        Toolbar
    }

    public interface IConnectionTypeDeclaration
    {
        string Identifier { get; }
        Type Type { get; }
        Color Color { get; }
        string InKnobTex { get; }
        string OutKnobTex { get; }
    }

    public struct NodeCanvasTypeData
    {
        public string DisplayString;
        public Type CanvasType;
    }

    /// <summary>
    /// Values run from Left = 4 down to Bottom = 1, and none of them is 0, so an unassigned
    /// NodeSide holds an unnamed value.
    /// </summary>
    public enum NodeSide
    {
        Left = 4,
        Top = 3,
        Right = 2,
        Bottom = 1,
    }
}
