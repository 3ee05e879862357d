/*
 * Shows a scored amount on a UILabel. ShowAmount picks the text and colour from the sign of the
 * value. Update copies the text each frame, and three seconds later the label fades out.
 */
using UnityEngine;
using System.Collections;

public class FcgCarBonus : MonoBehaviour {
	
	FcgCar fcgCar;
	
	UILabel bonus;
	
	string bonusString;

	Coroutine hideRoutine;
	
    void Start() {
        bonus = GetComponent<UILabel>();
        Reset();
    }

    // called when car is reset... warps, etc
    public void Reset() {
		bonusString = string.Empty;
    }

    void Update() {
        bonus.text = bonusString;
    }

    public void SetVisible(bool b) {
        if (b){
            TweenAlpha.Begin(bonus.gameObject, 0.5f, 0.5f);
        }
        else {
            TweenAlpha.Begin(bonus.gameObject, 0.5f, 0f);
        }
    }

    public void ShowAmount(float p)
    {
        if (hideRoutine != null) {StopCoroutine("HideAmount");}
		if (p == 0) {
			bonusString = "OK";
			bonus.color = Color.yellow;
		} else if (p < 0){
			// F2 rounds to two places, so -1.234 shows as GREAT -1.23.
			bonusString = string.Format("GREAT {0:F2}",p);
			bonus.color = Color.green;
		} else {
			bonusString = string.Format("BAD +{0:F2}",p);
			bonus.color = Color.red;
		}
        hideRoutine = StartCoroutine("HideAmount");
    }

    IEnumerator HideAmount()
    {
        yield return new WaitForSeconds(3);
        SetVisible(false);
    }
	
}
