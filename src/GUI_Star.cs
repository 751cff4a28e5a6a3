/*
 * Shows the star total from Gamelogic on a TextMesh near the left screen edge, easing the shown
 * number toward the latest value Refresh reads.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class GUI_Star : MonoBehaviour
{
    public TextMesh starCount;
    int nStarCountNeed;
    /// <summary>
    /// -1 means Refresh has not run yet, so the first Refresh sets the target directly instead of
    /// counting up from -1.
    /// </summary>
    private float nStarCount = -1;
    public Transform star;
    public Transform starAnim;

    void Start()
    {
        float w = Gamelogic.Instance.GetScreenWidth() * 0.5f;
        Vector3 v = transform.position;
        v.x = - w + 50.0f;
        transform.position = v;
    }

    void Update()
    {
        // Each frame closes a fraction of the gap; with a gap of 10 and deltaTime 0.05 it adds 1.
        nStarCount += (nStarCountNeed - nStarCount) * Time.deltaTime * 2;
        starCount.text = Mathf.RoundToInt(nStarCount) + "";
    }
    public void Remove()
    {
    }

    public void Refresh()
    {
        nStarCountNeed = Gamelogic.Instance.GetStars();

        if (nStarCount == -1)
        {
            nStarCount = nStarCountNeed;
        }

    }
}
