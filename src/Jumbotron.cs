using UnityEngine;

/// <summary>
/// The level's scoreboard: goal, message and fanfare labels, the tutorial hint and the timer.
/// </summary>
public class Jumbotron : MonoBehaviour
{
    // Configurable Params
    public UILabel goalLabel;
    public UILabel messageLabel;
    public UILabel fanfareLabel;
    public GameObject tutorial;
    public Timer timer;

    public Color goalColor = Color.white;
    public Color goalHighlightColor = Color.yellow;

    public void SetGoal(string text, bool highlight)
    {
        goalLabel.text = text;
        goalLabel.color = highlight ? goalHighlightColor : goalColor;
    }

    public void Message(string text)
    {
        messageLabel.text = text;
    }

    public void Fanfare(string text)
    {
        fanfareLabel.text = text;
    }

    // Shows or hides the tutorial hint
    public void TutorialLatch(bool b)
    {
        tutorial.SetActive(b);
    }
}
