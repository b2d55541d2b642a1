/// <summary>
/// Holds a string constant used as the pooling key for toast elements.
/// </summary>
public class PoolingKey
{
    public const string ToastElem = "ToastElem";
}
