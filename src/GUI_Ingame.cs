/*
 * Singleton in-game HUD. Awake places the two red wall lines mirrored at the screen edges and lays
 * out the score and mission labels; Start and SetTutorial switch the current skin's tutorial
 * objects. SetMission fills the mission panel from Gamelogic's MissionSystem while the level is
 * within MAX_LEVEL, and HideMission slides that panel down. ShowMissionCompleted drops a banner
 * from above, holds it two seconds and retracts it.
 */
using UnityEngine;
using System.Collections;

public class GUI_Ingame : MonoBehaviour {
    public static GUI_Ingame Instance;
    public TextMesh textScore;
    public Transform redLineLeft;
    public Transform redLineRight;

    public Transform missionContainer;
    public TextMesh missionTitle;
    public TextMesh missionDesc;
    public TextMesh missionProgress;

    public Transform missionCompletedContainer;
    public TextMesh missionCompletedDesc;

    bool isTut;
    
    void Awake()
    {
        Instance = this;

        // Positions are measured from the screen centre, so -sw is the left edge.
        var sw = Gamelogic.Instance.GetScreenWidth() * 0.5f;

        var pos = redLineLeft.position;
        pos.x = GetWallPosLeft();
        redLineLeft.position = pos;

        pos = redLineRight.position;
        // The right line is the left one mirrored by negation.
        pos.x = -GetWallPosLeft();
        redLineRight.position = pos;

        pos = textScore.transform.position;
        pos.x = -sw + 50;
        textScore.transform.position = pos;

        pos = missionTitle.transform.localPosition;
        pos.x = -sw * 0.9f;
        missionTitle.transform.localPosition = pos;
        pos = missionDesc.transform.localPosition;
        pos.x = -sw * 0.9f;
        missionDesc.transform.localPosition = pos;

        // The completed banner stays hidden until ShowMissionCompleted.
        missionCompletedContainer.gameObject.SetActive(false);
    }

    void Start()
    {
        isTut = !Gamelogic.Instance.IsTutorialCompleted();
        SkinManager.Instance.currentSkin.inTutorialObjects.SetActive(isTut);
        SkinManager.Instance.currentSkin.outTutorialObjects.SetActive(!isTut);
    }

    public void SetTutorial(bool b)
    {
        isTut = b;
        SkinManager.Instance.currentSkin.inTutorialObjects.SetActive(isTut);
        SkinManager.Instance.currentSkin.outTutorialObjects.SetActive(!isTut);
        // Unlike Start, this also hides the mission panel during the tutorial.
        missionContainer.gameObject.SetActive(!isTut);
    }

    public void SetScore (int n) {
        textScore.text = n + string.Empty;
        // The score is hidden while zero or during the tutorial.
        textScore.gameObject.SetActive(n > 0 && !isTut);
    }

    public void SetMission()
    {
        var lvl = Gamelogic.Instance.MissionSystem.CurrentLevel;
        var maxLvl = MissionSystem.MAX_LEVEL;
        // Past the last level the panel is hidden.
        if (lvl <= maxLvl)
        {
           
            missionContainer.gameObject.SetActive(true);
            var desc = Gamelogic.Instance.MissionSystem.GetCurrentMissionDescription();
            var progress = (int)Gamelogic.Instance.MissionSystem.GetCurrentMissionProgress();
            var target = Gamelogic.Instance.MissionSystem.GetCurrentMissionTarget();
            missionTitle.text = "MISSION " + lvl +" / " + maxLvl;
            missionDesc.text = desc;
            missionProgress.text = progress + " / " + target;

            var sh = Gamelogic.Instance.GetScreenHeight() * 0.5f;
            var pos = missionContainer.localPosition;
            // Places the panel 32 units above the bottom edge.
            pos.y = -sh + 32;
            missionContainer.localPosition = pos;
            missionContainer.gameObject.SetActive(true);

            // Sets the banner text now so ShowMissionCompleted shows the mission that was current.
            missionCompletedDesc.text = desc;
        }
        else
        {
            missionContainer.gameObject.SetActive(false);
        }

        missionCompletedContainer.gameObject.SetActive(false);
    }

    public IEnumerator HideMission()
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            // Moves about 150 units down over roughly one second, independent of frame rate.
            missionContainer.Translate(Vector3.down * 150 * Time.deltaTime);
            yield return 0;
        }
        missionContainer.gameObject.SetActive(false);
    }

    public float GetWallPosLeft()
    {
        var sw = Gamelogic.Instance.GetScreenWidth() * 0.5f;
        // Centre of the left line: half its width inside the left edge, minus 1; for a width of
        // 640 and scale.x 20, -320 + 10 - 1 = -311.
        return -sw + redLineLeft.localScale.x * 0.5f - 1;
    }

    public float GetWallEdgePosLeft()
    {
        // Inner edge of the line; with the numbers above, -311 + 10 = -301.
        return GetWallPosLeft() + redLineLeft.localScale.x * 0.5f;
    }

    public IEnumerator ShowMissionCompleted()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.Play(SoundManager.eSfx.StarRewarded, true);

        missionCompletedContainer.gameObject.SetActive(true);
        var pos = missionCompletedContainer.localPosition;
        var hh = Gamelogic.Instance.GetScreenHeight() * 0.5f;
        // Starts 120 units above the top anchor.
        var yFrom = hh + 120;
        var yTo = hh;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            // t can pass 1 on the last frame, so the position is snapped to yTo afterwards.
            pos.y = Util.Hermite(yFrom, yTo, t);
            missionCompletedContainer.transform.localPosition = pos;
            yield return 0;
        }

        pos.y = yTo;
        missionCompletedContainer.transform.localPosition = pos;

        yield return new WaitForSeconds(2);

        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            pos.y = Util.Hermite(yTo, yFrom, t);
            missionCompletedContainer.transform.localPosition = pos;
            yield return 0;
        }
        pos.y = yTo;
        missionCompletedContainer.transform.localPosition = pos;
        missionCompletedContainer.gameObject.SetActive(false);
    }
}
