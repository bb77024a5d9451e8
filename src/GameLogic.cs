/*
 * Awake publishes the object through the static i. Start reads the settings file, clones the ball
 * from its prefab and starts its spawn routine, and quitting writes the settings back.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the game's shared prefabs, materials and settings; reads the settings file before the
/// ball spawns and writes it on quit.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static GameLogic i;

    public GameObject ballPrefab, padPrefab, pointPrefab;
    public Material shadowMat, trailMat;
    public ColorsScreen colorsScreen;
    public float gameSpeed = 1f;
    public Vector2 boundsMin, boundsMax;
    public Color bgcolorActive;
    public string playerName = "";
    public Camera cam;
    public ParticleSystem padHitParticles, hitParticles;
    /// <summary>
    /// NonSerialized keeps Scene.Wired from filling this with a spare Ball; it stays null until
    /// Start makes the live clone.
    /// </summary>
    [NonSerialized] public Ball ball;

    private void Awake()
    {
        i = this;
    }

    private void Start()
    {
        ConfigFile.ReadConfig();
        ball = Instantiate(ballPrefab).GetComponent<Ball>();
        ball.StartCoroutine(ball.Spawn(1f));
    }

    public void GameOver()
    {
        Destroy(ball.gameObject);
    }

    public void SetBGColor(Color color)
    {
        bgcolorActive = color;
        cam.backgroundColor = color;
    }

    public void EmitHitParticle(Vector2 point, bool isPad)
    {
        // Pad hits and other hits go to separate particle systems, ten particles each at the
        // contact point.
        var particles = isPad ? padHitParticles : hitParticles;
        particles.transform.position = point;
        particles.Emit(10);
    }

    private void OnApplicationQuit()
    {
        ConfigFile.WriteConfig();
    }
}
