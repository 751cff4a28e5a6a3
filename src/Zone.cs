/*
 * Drives one target zone's visuals each frame. Set places the zone and resets its state,
 * SetAsNewTarget fades its label in or out, and Move starts a side-to-side sweep. Colorize and
 * Decolorize only start the "good" overlay, "perfect" overlay, "PERFECT +n" banner and shadow
 * animations; Update advances them by Time.deltaTime. Each progress value is idle at 0 and fully
 * shown at 1, and Update animates only values strictly between 0 and 1, so callers seed values
 * such as 0.2, 0.8 or 0.001 to start motion. Awake must run before Set, which uses the cached
 * materials without null checks.
 */
using System;
using UnityEngine;

public class Zone : MonoBehaviour
{
    public TextMesh zoneText;
    public GameObject good;
    public GameObject perfect;
    public GameObject perfect_left;
    public GameObject perfect_right;
    public Transform perfectScaler1_left;
    public Transform perfectScaler2_left;
    public Transform perfectScaler1_right;
    public Transform perfectScaler2_right;
    public TextMesh perfectText1;
    public TextMesh perfectText2;
    public Transform zoneTextHolder;
    public Transform shadow;
    public Transform shadow_good;
    public Wall wall;

    private bool isTarget;
    /// <summary>
    /// Overlay progress written to the material's _Progress; 0 means hidden and idle, 1 means fully
    /// shown and idle.
    /// </summary>
    private float goodAnimProgress;
    private bool isGoodAnimShow;
    private bool isPerfect;
    /// <summary>
    /// Banner scale direction: 1 grows, -1 shrinks, 0 idle.
    /// </summary>
    private int perfectAnim;
    private float perfectAnimProgress;
    private bool isperfectAnimShow;
    private bool isPerfectAnimShow;
    /// <summary>
    /// Raw banner scaler values are clamped only when applied, so starting outside 0..1 delays a
    /// bar, as the timings in Colorize and Decolorize show.
    /// </summary>
    private float perfectScaler1;
    private float perfectScaler2;
    private float zoneTextFadeFrom;
    private float zoneTextFadeTo;
    /// <summary>
    /// -1 means no fade is running; 0..1 is the fade's progress.
    /// </summary>
    private float zoneTextFadeT;
    private float moveFrom;
    private float moveTo;
    private bool isMoving;
    /// <summary>
    /// +1 or -1; the sign of moveT's step, flipped at each end of the sweep.
    /// </summary>
    private float moveSign;
    private float moveT;
    private float moveSpeed;
    private bool needPlaySfx;

    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so _Progress and color
    /// changes affect only this zone.
    /// </summary>
    private Material goodMaterial;
    private Material perfectMaterial;
    private Material zoneTextMaterial;
    private Color zoneTextColor;

    /// <summary>
    /// Shadow bar x-scale; animated only while strictly between 0 and 1.
    /// </summary>
    private float shadow_good_scale;
    private float shadow_good_scale_dir = 1;

    void Awake()
    {
        if (good != null)
            goodMaterial = good.GetComponent<Renderer>().material;
        if (perfect != null)
            perfectMaterial = perfect.GetComponent<Renderer>().material;
        if (zoneText != null)
        {
            zoneTextMaterial = zoneText.GetComponent<Renderer>().material;
            // Cached so later fades change only the alpha and keep the original RGB.
            zoneTextColor = zoneTextMaterial.color;
        }
    }

    public void Set(int n, Vector3 pos, float scale, bool hasWall, float wallSpeed)
    {
        // The label stays hidden until the tutorial is completed.
        zoneText.text = "ZONE " + n;
        zoneText.gameObject.SetActive(Gamelogic.Instance.IsTutorialCompleted());
        transform.position = pos;
        transform.localScale = new Vector3(scale, scale, scale);
        // Decolorize runs while old state may remain: a leftover perfect flag starts a banner
        // shrink, and a shown good overlay starts hiding.
        Decolorize();
        float angle = UnityEngine.Random.Range(-10f, -50f);
        // RotateAround is relative, so this random turn between -10 and -50 degrees adds to the
        // holder's current rotation.
        zoneTextHolder.RotateAround(transform.position, Vector3.forward, angle);

        // Inverse of the zone scale: with scale 2 each text gets local scale 0.5.
        perfectText1.transform.localScale = new Vector3(1f / scale, 1f / scale, 1f / scale);
        perfectText2.transform.localScale = new Vector3(1f / scale, 1f / scale, 1f / scale);

        perfectScaler1_left.localScale = perfectScaler2_right.localScale = perfectScaler1_right.localScale = perfectScaler2_left.localScale = Vector3.zero;
        if(perfect_left != null) perfect_left.SetActive(false);
        if(perfect_right != null) perfect_right.SetActive(false);

        goodMaterial.SetFloat("_Progress", 0);
        perfectMaterial.SetFloat("_Progress", 0);
        zoneTextColor.a = 0;
        zoneTextMaterial.color = zoneTextColor;

        // Translate is relative, so each Set call adds a further shift; zone 5 moves by -0.005 on
        // local z.
        shadow.Translate(0, 0, -n * 0.001f);

        if (shadow_good != null)
        {
            shadow_good.transform.localScale = new Vector3(0f, 1f, 1f);
        }

        isMoving = false;
        needPlaySfx = false;
        // Stops Update's fade, leaving the label at the alpha 0 set above.
        zoneTextFadeT = -1;
        if (hasWall)
            wall.Init(wallSpeed);
        else wall.gameObject.SetActive(false);
    }

	public void SetAsNewTarget(bool b)
    {
        isTarget = b;
        // A new target fades 0 to 1; a former target fades 1 to 0. Update scales this by 0.2, so
        // full visibility is alpha 0.2.
        zoneTextFadeFrom = b ? 0 : 1;
        zoneTextFadeTo = b ? 1 : 0;
        zoneTextFadeT = 0;
    }

    public void SetPlaySfx(bool b)
    {
        needPlaySfx = b;
    }

    public void Move(float from, float to, float speed)
    {
        isMoving = true;
        moveFrom = from;
        moveTo = to;
        moveSpeed = speed;
        // Random start direction; with -1, moveT goes below 0 on the first frame and Update flips
        // the sign at once.
        moveSign = UnityEngine.Random.value < 0.5f ? 1 : -1;
        moveT = 0;
    }

    public void Colorize(bool p, int nPerfect = 0)
    {
        isPerfect = p;
        // A scored zone stops sweeping.
        isMoving = false;

        if (isPerfect)
        {
            // Check for PERFECT!
            if (nPerfect > 0)
            {
                perfectText1.text = "PERFECT +" + nPerfect.ToString();
                perfectText2.text = perfectText1.text;
                // The banner goes on the side away from the zone: x < 0 shows the right banner.
                if (transform.position.x < 0)
                {
                    perfect_right.SetActive(true);
                }
                else
                {
                    perfect_left.SetActive(true);
                }

                // Grow timings: scaler1 rises 2 per second from 0 and fills at 0.5 s; scaler2
                // rises 3 per second from -1, starts at 1/3 s and fills at 2/3 s.
                perfectScaler1 = 0;
                perfectScaler2 = -1;
                perfectAnim = 1;
            }

            if (perfect != null)
            {
                perfect.SetActive(true);
                // Starts only from fully hidden; an animation already in progress is left as it
                // is.
                if (perfectAnimProgress == 0)
                {
                    Vector3 player_from_target;
                    if (!Gamelogic.Instance.IsTutorialCompleted())
                        player_from_target = Vector3.up;
                    else
                        player_from_target = transform.position - SkinManager.Instance.currentSkin.player.transform.position;
                    // Cross(up, v).z equals -v.x. For v = (-1, 0, 0) this gives dir 1 and a 90
                    // degree angle, and a +90 z-rotation turns up into -x, so the overlay's up
                    // axis follows the player-to-zone direction. In the tutorial v is up, so the
                    // angle is 0.
                    float dir = Vector3.Cross(Vector3.up, player_from_target).z > 0 ? 1 : -1;
                    float angle = dir * Vector3.Angle(Vector3.up, player_from_target);
                    perfect.transform.rotation = Quaternion.Euler(0, 0, angle);
                    perfectAnimProgress = 0.2f;
                    isPerfectAnimShow = true;
                }
            }
        }
        else
        {
            if (good != null)
            {
                good.SetActive(true);
                if (goodAnimProgress == 0)
                {
                    Vector3 player_from_target;
                    if (!Gamelogic.Instance.IsTutorialCompleted())
                        player_from_target = Vector3.up;
                    else
                        player_from_target = transform.position - SkinManager.Instance.currentSkin.player.transform.position;
                    float dir = Vector3.Cross(Vector3.up, player_from_target).z > 0 ? 1 : -1;
                    float angle = dir * Vector3.Angle(Vector3.up, player_from_target);
                    good.transform.rotation = Quaternion.Euler(0, 0, angle);
                    goodAnimProgress = 0.2f;
                    isGoodAnimShow = true;
                    if (needPlaySfx)
                        SoundManager.Instance.Play(SoundManager.eSfx.InCircle, true);
                }
            }

            if (isPerfectAnimShow)
            {
                isPerfectAnimShow = false;
                // If the overlay is fully shown, it turns half around and restarts at 0.8 so
                // Update counts it down. If it is still rising, clearing the flag alone reverses
                // it from its current value.
                if (perfectAnimProgress == 1)
                {
                    Vector3 player_from_target = transform.position - SkinManager.Instance.currentSkin.player.transform.position;
                    float dir = Vector3.Cross(Vector3.up, player_from_target).z > 0 ? 1 : -1;
                    float angle = dir * Vector3.Angle(Vector3.up, player_from_target);
                    perfect.transform.rotation = Quaternion.Euler(0, 0, 180 + angle);
                    perfectAnimProgress = 0.8f;
                }
            }
        }

        // Seeded just above 0 so Update's open range picks it up; growing at 0.5 per second it
        // fills in about 2 s.
        shadow_good_scale = 0.001f;
        shadow_good_scale_dir = 1;
    }

	public void Decolorize()
    {
        if (isPerfect)
        {
            isPerfect = false;
            // Shrink timings: scaler1 falls from 1.5 at 2 per second, staying full for 0.25 s and
            // empty at 0.75 s; scaler2 falls from 1 at 3 per second and is empty at 1/3 s.
            perfectScaler1 = 1.5f;
            perfectScaler2 = 1f;
            perfectAnim = -1;
        }

        if(isGoodAnimShow)
        {
            isGoodAnimShow = false;
            // From full (1), progress is moved back inside the animated range so Update can count
            // it down.
            if (goodAnimProgress == 1)
            {
                Vector3 player_from_target = transform.position - SkinManager.Instance.currentSkin.player.transform.position;
                float dir = Vector3.Cross(Vector3.up, player_from_target).z > 0 ? 1 : -1;
                float angle = dir * Vector3.Angle(Vector3.up, player_from_target);
                good.transform.rotation = Quaternion.Euler(0, 0, 180 + angle);
                goodAnimProgress = 0.8f;
            }
            if (needPlaySfx)
                SoundManager.Instance.Play(SoundManager.eSfx.OutCircle, true);
        }

        if(isPerfectAnimShow)
        {
            isPerfectAnimShow = false;
            if (perfectAnimProgress == 1)
            {
                Vector3 player_from_target = transform.position - SkinManager.Instance.currentSkin.player.transform.position;
                float dir = Vector3.Cross(Vector3.up, player_from_target).z > 0 ? 1 : -1;
                float angle = dir * Vector3.Angle(Vector3.up, player_from_target);
                perfect.transform.rotation = Quaternion.Euler(0, 0, 180 + angle);
                perfectAnimProgress = 0.8f;
            }
        }

        // Capping at 0.95 puts a full shadow back inside (0,1) so Update shrinks it; at 3 per
        // second that takes about 0.32 s. A shadow at 0 stays idle.
        shadow_good_scale = Mathf.Min(shadow_good_scale, 0.95f);
        shadow_good_scale_dir = -1;
    }

	void Update ()
    {
        if(zoneTextFadeTo > 0 && zoneTextHolder != null)
        {
            // The label holder turns 5 degrees per second while the zone is the current target.
            zoneTextHolder.RotateAround(transform.position, Vector3.forward, Time.deltaTime * 5f);
        }

        if(goodAnimProgress > 0 && goodAnimProgress < 1)
        {
            if (isGoodAnimShow)
            {
                goodAnimProgress += Time.deltaTime;
                if (goodAnimProgress > 1)
                    goodAnimProgress = 1;
            }
            else 
            {
                goodAnimProgress -= Time.deltaTime;
                if(goodAnimProgress < 0)
                {
                    goodAnimProgress = 0;
                    // Deactivated only at the end of the hide, so the shrink stays visible.
                    if (good != null) good.SetActive(false);
                }
            }
            goodMaterial.SetFloat("_Progress", goodAnimProgress);
        }

        
        if (perfectAnimProgress > 0 && perfectAnimProgress < 1)
        {
            if (isPerfectAnimShow)
            {
                perfectAnimProgress += Time.deltaTime;
                if (perfectAnimProgress > 1)
                    perfectAnimProgress = 1;
            }
            else
            {
                perfectAnimProgress -= Time.deltaTime;
                if (perfectAnimProgress < 0)
                {
                    perfectAnimProgress = 0;
                    if (perfect != null) perfect.SetActive(false);
                }
            }
            perfectMaterial.SetFloat("_Progress", perfectAnimProgress);
        }

        if(perfectAnim > 0)
        {
            perfectScaler1 += Time.deltaTime * 2;
            perfectScaler2 += Time.deltaTime * 3;
            if(perfectScaler1_left != null)
            {
                perfectScaler1_left.localScale = perfectScaler1_right.localScale = new Vector3(Mathf.Clamp01(perfectScaler1), 1, 1);
                perfectScaler2_right.localScale = perfectScaler2_left.localScale = new Vector3(1, Mathf.Clamp01(perfectScaler2), 1);
            }

            // Ends only once both bars pass full, so the later-starting scaler2 decides when.
            if (perfectScaler1 > 1 && perfectScaler2 > 1)
            {
                perfectAnim = 0;
            }
        }
        else if(perfectAnim < 0)
        {
            perfectScaler1 -= Time.deltaTime * 2;
            perfectScaler2 -= Time.deltaTime * 3;

            if (perfectScaler1_left != null)
            {
                perfectScaler1_left.localScale = perfectScaler1_right.localScale = new Vector3(Mathf.Clamp01(perfectScaler1), 1, 1);
                perfectScaler2_right.localScale = perfectScaler2_left.localScale = new Vector3(1, Mathf.Clamp01(perfectScaler2), 1);
            }

            // Banners are turned off once both bars pass below 0.
            if (perfectScaler1 < 0 && perfectScaler2 < 0)
            {
                perfectAnim = 0;
                if (perfect_left != null)
                    perfect_left.SetActive(false);
                if (perfect_right != null)
                    perfect_right.SetActive(false);
            }
        }

        if(zoneTextFadeT >= 0)
        {
            if (zoneText != null)
            {
                // A fade lasts 1 s. zoneTextFadeT then stays at 1, so the final alpha keeps being
                // rewritten.
                zoneTextFadeT = Mathf.Clamp01(zoneTextFadeT + Time.deltaTime);
                zoneTextColor.a = Mathf.Lerp(zoneTextFadeFrom, zoneTextFadeTo, zoneTextFadeT) * 0.2f;
                zoneTextMaterial.color = zoneTextColor;
            }
        }

        if (isMoving)
        {
            // Ping-pong sweep: with speed 0.5 one pass takes 2 s. The end check runs after the
            // position update, so moveT can pass 0 or 1 by one frame's step before turning.
            moveT += Time.deltaTime * moveSpeed * moveSign;
            var p = transform.position;
            p.x = Mathfx.Lerp(moveFrom, moveTo, moveT);
            transform.position = p;

            if (moveT > 1 && moveSign > 0 ||
                moveT < 0 && moveSign < 0)
            {
                moveSign *= -1f;
            }
        }

        if(shadow_good_scale > 0 && shadow_good_scale < 1)
        {
            if (shadow_good_scale_dir > 0)
            {
                shadow_good_scale += Time.deltaTime * 0.5f;
            }
            else
            {
                shadow_good_scale -= Time.deltaTime * 3f;
            }

            // The clamp ends the animation: a value reaching exactly 0 or 1 falls outside the open
            // range Update checks.
            shadow_good_scale = Mathf.Clamp01(shadow_good_scale);

            if(shadow_good != null)
            shadow_good.transform.localScale = new Vector3(shadow_good_scale, 1, 1);
        }
    }
}
