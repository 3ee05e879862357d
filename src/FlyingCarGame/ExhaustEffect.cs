/*
 * Shows or hides the exhaust renderer and stretches it: scale becomes the Start scale plus 1 on x
 * and y and l on z.
 */
using UnityEngine;

namespace FlyingCarGame
{
    public class ExhaustEffect : MonoBehaviour
    {
        Vector3 startScale;

        void Start()
        {
            startScale = transform.localScale;
        }

        void Update()
        {
        }

        public void SetExhaustEffect(bool b)
        {
            renderer.enabled = b;
        }

        public void SetExhaustEffectLength(float l)
        {
            transform.localScale = startScale + new Vector3(1f, 1f, l);
        }
    }
}
