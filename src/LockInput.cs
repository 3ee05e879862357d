/*
 * Copies the lock flags set on this component onto the input lock of the FcgCar on the
 * Player-tagged object, 0.1 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class LockInput : MonoBehaviour {
  public bool flight = false;
  public bool descend = false;
  public bool brake = false;
  public bool hover;

  public bool attitude = false;
  public bool steering = false;

  // Use this for initialization
  void Start () {
    StartCoroutine(ApplyInputLock());
  }

  private IEnumerator ApplyInputLock() {
    yield return new WaitForSeconds(0.1f);
    // Throws if no object is tagged Player or if it lacks an FcgCar, since the lookups are chained
    // without checks.
    FlyingCarGame.FcgCarInputLock il = GameObject.FindGameObjectWithTag("Player").GetComponent<FcgCar>().GetInput().GetInputLock();
    il.FLIGHT = flight;
    il.DESCEND = descend;
    il.BRAKE = brake;
    il.ATTITUDE = attitude;
    il.STEERING = steering;
    il.HOVER = hover;

  }
}
