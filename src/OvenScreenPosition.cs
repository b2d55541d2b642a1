/// <summary>
/// Names nine screen anchor positions in row order, starting top-left, spaced by ten.
/// </summary>
public enum OvenScreenPosition : int {
    None  = 0,
    TopLeft      = 10,
    TopCenter    = 20,
    TopRight     = 30,
    MiddleLeft   = 40,
    Center       = 50,
    MiddleRight  = 60,
    BottomLeft   = 70,
    BottomCenter = 80,
    BottomRight  = 90,
}
