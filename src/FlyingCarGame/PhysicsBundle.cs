using UnityEngine;

namespace FlyingCarGame
{
    /// <summary>
    /// What the engine tells about the car's last touchdown and its attitude.
    /// </summary>
    public class PhysicsBundle
    {
        public float landingVelocity;
        public Quaternion currentRotation;
    }
}
