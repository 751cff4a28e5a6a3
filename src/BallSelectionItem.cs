/*
 * Shows one slot of the ball selection list. CreateBall binds the slot to a choice index (-2
 * random, -1 default, 0 and up a built-in ball) and sets its name. RefreshSelection then shows the
 * locked, unlocked or selected shadow and a description that match the index BallManager reports
 * as current. CanSelect allows the random slot and unlocked balls to be chosen.
 */
using UnityEngine;

public class BallSelectionItem : MonoBehaviour
{
	public TextMesh name;
	public TextMesh desc;
	public Transform visual;
	public GameObject shadowLocked;
	public GameObject shadowUnlocked;
	public GameObject shadowSelected;
	public GameObject iconLocked;
	public GameObject randomBall;

	GameObject visibleShadow;

	Ball ball;
	GameObject ballVisual;
	int idx;

	public void CreateBall(int i)
	{
		idx = i;
        
		if (idx == -2) {
			randomBall.SetActive(true);
			name.text = "Random";
		} else {
			randomBall.SetActive(false);

			// Default Ball
			if (idx == -1) {
				ball = BallManager.instance.GetDefaultBall();
			}
			// Built-in Ball
			else if (idx >= 0) {
				ball = BallManager.instance.GetBall(i);
			}

			name.text = ball.name;
		}

		RefreshSelection();
	}

	public void RefreshSelection()
	{
		// Compares against the manager's stored choice, so the random and default slots can also
		// show as selected.
		bool selected = (idx == BallManager.instance.GetCurrentBallIndex());
        
		// Random
		if (idx == -2) {
			shadowLocked.SetActive(false);
			shadowUnlocked.SetActive(!selected);
			shadowSelected.SetActive(selected);

			if (selected) {
				desc.text = "selected";
				shadowSelected.SetActive(true);
				visibleShadow = shadowSelected;

			} else {
				desc.text = "select";
				shadowUnlocked.SetActive(true);
				visibleShadow = shadowUnlocked;
			}
		}

		// The random slot never gets a ball, so it stops here after its own shadow setup.
		if (ball == null) {
			return;
		}

		shadowLocked.SetActive(false);
		shadowUnlocked.SetActive(false);
		shadowSelected.SetActive(false);
		iconLocked.SetActive(!ball.isUnlocked);

		if (ball.isUnlocked) {
			// The visual is created once, on the first refresh that finds the ball unlocked, and
			// reused after that.
			if (ballVisual == null) {
				ballVisual = GameObject.Instantiate(ball.visual);
				ballVisual.transform.parent = visual;
				ballVisual.transform.localPosition = Vector3.zero;
				ballVisual.transform.localScale = new Vector3(2f, 2f, 2f);                
			}
            
			if (selected) {
				desc.text = "selected";
				shadowSelected.SetActive(true);
				visibleShadow = shadowSelected;
			} else {
				desc.text = "select";
				shadowUnlocked.SetActive(true);
				visibleShadow = shadowUnlocked;
			}
		} else {

			// For ball 2 this reads "15 missions", from (2 + 1) * 5.
			desc.text = BallManager.instance.GetUnlockMissionIdx(idx) + " missions";    
			shadowLocked.SetActive(true);
			visibleShadow = shadowLocked;
		}
	}

	public bool CanSelect()
	{
		return (idx == -2 || (ball != null && ball.isUnlocked));
	}

}
