namespace FlyingCarGame
{
    /// <summary>
    /// A landing's score: bonuses are negative seconds, penalties positive ones.
    /// </summary>
    public class LzScoreBundle
    {
        public float speedBonus;
        public float angleBonus;
        public float distanceBonus;
        public float speedPenalty;
        public float anglePenalty;
        public float distancePenalty;
    }
}
