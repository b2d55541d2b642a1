/// <summary>
/// Names three layer-order areas spaced by ten, with General as zero.
/// </summary>
public enum StageLayerOrderAreaType : int {
    General = 0,
    Drag    = 10,
    TopMost = 20,
}
