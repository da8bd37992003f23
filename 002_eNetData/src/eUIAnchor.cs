public enum eUIAnchor 
{
    /// <summary>
    /// Center takes its anchor from the Transform passed in; the other members use fixed offsets.
    /// </summary>
    Center = 0,         // Anchor: 매개변수로 전달된 Transform
    /// <summary>
    /// Offsets are half-units from the centre: ±0.5 on x for left/right and ±0.5 on y for
    /// top/bottom.
    /// </summary>
    Top,                // Anchor: Vector3(0.0f, 0.5f, 0.0f)
    Bottom,             // Anchor: Vector3(0.0f, -0.5f, 0.0f)
    Left,               // Anchor: Vector3(-0.5f, 0.0f, 0.0f)
    Right,              // Anchor: Vector3(0.5f, 0.0f, 0.0f)
    
    /// <summary>
    /// Corner members combine both axes, e.g. TopLeft is (-0.5, 0.5, 0).
    /// </summary>
    TopLeft,            // Anchor: Vector3(-0.5f, 0.5f, 0.0f)
    TopRight,           // Anchor: Vector3(0.5f, 0.5f, 0.0f)
    BottomLeft,         // Anchor: Vector3(-0.5f, -0.5f, 0.0f)
    BottomRight,        // Anchor: Vector3(0.5f, -0.5f, 0.0f)
}
