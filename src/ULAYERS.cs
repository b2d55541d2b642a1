/// <summary>
/// The project's named layers. Layers 11 (shadow) and 12 (drag prop) are used by number in the
/// code, so these keep clear of them.
/// </summary>
public enum ULAYERS
{
    SELECT_MASK = 8,
    CHARACTER_PEEK = 9,
    BG = 10,
}
