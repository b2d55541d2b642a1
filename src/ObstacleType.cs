/// <summary>
/// Enumerates three obstacle kinds spaced by ten, with None as zero.
/// </summary>
public enum ObstacleType : int {
    None = 0,
    Obstacle = 10,
    ManualControl = 20,
    DragProp = 30,
}
