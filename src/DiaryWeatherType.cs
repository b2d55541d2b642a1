/// <summary>
/// Lists four weather kinds numbered one to four, with None as zero.
/// </summary>
public enum DiaryWeatherType : int {
    None = 0,
    Sun  = 1,
    Cloud = 2,
    Rain = 3,
    Snow = 4,
}
