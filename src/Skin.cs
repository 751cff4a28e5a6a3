/*
 * A data-only component on each skin prefab. SkinManager instantiates one for the chosen skin and
 * reads its in-game object and background colour, and its other fields expose that skin's texts,
 * zones, colours and effects.
 */
using UnityEngine;

public class Skin : MonoBehaviour {
	public Player player;
	public Color backgroundColor;
	public GameObject ingameObject;
	
	public Transform highscoreText;
	public Transform highscoreLine;
	
	public TextMesh overtakeText;
	public Transform overtakeLine;
	
	public GameObject inTutorialObjects;
	public GameObject outTutorialObjects;
	
	public Transform goContinue;
	public TextMesh continueStarCount;
	public TextMesh continuePrice;
	
	public Zone zonePrefab;
	public Zone baseZone;
	
	public Transform zoneStar;
	public Color starColor;
	
	public ParticleSystem ps_background;
	public ParticleSystem ps_launch;
	public MeshRenderer continueProgress;
	
	public ExtraStarForPerfectEffect extraStarForPerfectEffect;
}
