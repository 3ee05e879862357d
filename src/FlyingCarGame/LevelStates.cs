/*
 * A level's states: racing until it ends as won, failed or crashed.
 */
namespace FlyingCarGame
{
    public enum LevelStates
    {
        racing,
        won,
        failed,
        crashed
    }
}
