namespace Evmeno.Vast
{
    public static class VastSystemManager
    {
        /// <summary>
        /// A new Vast holding zero.
        /// </summary>
        public static Vast Spawn() => new Vast();
    }
}
