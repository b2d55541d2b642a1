namespace Evmeno.FrameWork
{
    /// <summary>
    /// The init layers of GameSystem_Manager at which each manager publishes its Instance.
    /// </summary>
    public static class ORDER
    {
        public enum POOLING
        {
            MAIN = 0,
        }

        public enum LOCALIZESYSTEM
        {
            GAMEMAIN = 0,
        }
    }
}
