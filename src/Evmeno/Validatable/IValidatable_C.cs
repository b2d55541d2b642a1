namespace Evmeno.Validatable
{
    /// <summary>
    /// Marks a component whose set-up a validation pass may check.
    /// </summary>
    public interface IValidatable_C
    {
    }
}
