namespace FlyingCarGame
{
    /// <summary>
    /// Which controls the player may not use: true locks that control.
    /// </summary>
    public class FcgCarInputLock
    {
        public bool FLIGHT;
        public bool DESCEND;
        public bool BRAKE;
        public bool ATTITUDE;
        public bool STEERING;
        public bool HOVER;
    }
}
