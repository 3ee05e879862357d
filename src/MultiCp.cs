/*
 * Runs a level as an ordered run of checkpoints. At Start, every checkpoint is reset, the first is
 * activated and the car's compass points to it. Each CheckpointTrigger call deactivates the
 * current checkpoint and advances; passing the last one wins the level. The jumbotron goal shows
 * progress as passed/total.
 */
using UnityEngine;

public class MultiCp : MonoBehaviour {
  public Checkpoint[] checkpoints;
  public bool verbose = false;

  private LevelStateMachine levelStateMachine;
  private FcgCar fcgCar;
  private int activeIndex;
  private int numCheckpoints = 0;

  // Use this for initialization
  void Start () {
    levelStateMachine = GetComponent<LevelStateMachine>();
    fcgCar = levelStateMachine.GetPlayerVehicle();
    Reset();
  }

  private void Reset() {
    if (verbose) { Debug.Log("MultiCp: Reset"); }
    activeIndex = 0;
    numCheckpoints = 0;
    foreach (Checkpoint cp in checkpoints) {
      cp.Reset();
      numCheckpoints++;
    }
    // Needs a non-empty array; an empty one throws here.
    checkpoints[activeIndex].Activate();
    UpdateGoal();
    fcgCar.GetCompass().SetTarget(checkpoints[activeIndex].transform);
  }

  // Update is called once per frame
  void Update () {
  }

  public void CheckpointTrigger() {
    if (verbose) { Debug.Log("MultiCp: CheckpointTrigger"); }
    checkpoints[activeIndex].Deactivate();
    ++activeIndex;
    if (activeIndex >= checkpoints.Length) {
      UpdateGoal();
      levelStateMachine.Win(0,0);
    } else {
      UpdateGoal();
      checkpoints[activeIndex].Activate();
      fcgCar.GetCompass().SetTarget(checkpoints[activeIndex].transform);
      // Clears the tutorial latch from the third checkpoint on (index 2).
      if (activeIndex > 1) {
        levelStateMachine.GetJumbotron().TutorialLatch(false);
      }
    }
  }

  private void UpdateGoal() {
    // For example, after passing one of three checkpoints this shows "1/3".
    levelStateMachine.GetJumbotron().SetGoal(activeIndex + "/" + numCheckpoints, true);
  }
}
