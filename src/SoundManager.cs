/*
 * Keeps pools of AudioSources, each filled in Awake from the children of one named child object.
 * It plays them in rotation so a sound can start again while an earlier copy is still playing.
 * Each Get method plays the source at its own index, then steps that index and wraps it to 0 at
 * the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    List<AudioSource> listachy = new List<AudioSource>();

    List<AudioSource> archyColisionWall = new List<AudioSource>();

    List<AudioSource> hit = new List<AudioSource>();

    List<AudioSource> score = new List<AudioSource>();

    public static SoundManager Instance;

    public AudioSource HP;

    public AudioSource killAll;

    public AudioSource newBest;

    public AudioSource archerDeath;

    List<AudioSource> metal = new List<AudioSource>();

    List<AudioSource> archerTick = new List<AudioSource>();

    /// <summary>
    /// Each counter is the next index to play in its own pool; none is shared.
    /// </summary>
    int getsoundTick;
    int getsoundmetal;
    int getsound;

    int getsoundwall;
    int getSoundHit;

    int getSoundScore;

    private void Awake()
    {
        // Set in Awake so other scripts' Start methods and later calls can use it.
        Instance = this;
        GetSoundData("Archy", listachy);
        GetSoundData("wall", archyColisionWall);
        GetSoundData("hit", hit);
        GetSoundData("score", score);
        GetSoundData("metal", metal);
        // The archerTick pool is filled from the child named "ArDeath".
        GetSoundData("ArDeath", archerTick);
    }
    void GetSoundData(string name,List<AudioSource> sources)
    {
        // Transform.Find with a plain name checks direct children only. Every child found adds its
        // AudioSource, or null if it has none.
        foreach (Transform ob in transform.Find(name).transform)
        {
            sources.Add(ob.GetComponent<AudioSource>());
        }
    }

    public void GetSoundTick()
    {
        // With three sources, successive calls play 0, 1, 2, then 0 again.
        archerTick[getsoundTick].Play();
        getsoundTick++;
        if (getsoundTick == archerTick.Count)
        {
            getsoundTick = 0;
        }
    }

    public void GetSoundMetal()
    {
        metal[getsoundmetal].Play();
        getsoundmetal++;
        if (getsoundmetal == metal.Count)
        {
            getsoundmetal = 0;
        }
    }
    public void GetSoundArchiShoot()
    {
        listachy[getsound].Play();
        getsound++;
        if(getsound == listachy.Count)
        {
            getsound = 0;
        }
    }

    public void GetSoundWall()
    {
        archyColisionWall[getsoundwall].Play();
        getsoundwall++;
        if (getsoundwall == archyColisionWall.Count)
        {
            getsoundwall = 0;
        }
    }

    public void GetSoundHit()
    {
        hit[getSoundHit].Play();
        getSoundHit++;
        if (getSoundHit == hit.Count)
        {
            getSoundHit = 0;
        }
    }

    public void GetSoundScore()
    {
        score[getSoundScore].Play();
        getSoundScore++;
        if (getSoundScore == score.Count)
        {
            getSoundScore = 0;
        }
    }
	// Use this for initialization
	void Start ()
    {
		
	}
	

}
