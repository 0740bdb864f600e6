/*
 * Awake makes one child GameObject with an AudioSource for each Sources member, named after it and
 * indexed by its enum value; no clips are assigned here. PlaySource plays by that index, first
 * stopping the other music track for menu or game. Disable stops every source and makes PlaySource
 * do nothing until Enable.
 */
using System;
using UnityEngine;

/// <summary>
/// One AudioSource for each member of Sources. The menu and game music loop, and starting one
/// stops the other. While disabled nothing plays.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public enum Sources { menu, game, menu_button, back_button, pokeHit, catching, cat, knight, slime, zip };

    private AudioSource[] sources;
    private bool isDisabled = false;

    private void Awake()
    {
        string[] names = Enum.GetNames(typeof(Sources));
        sources = new AudioSource[names.Length];

        for (int i = 0; i < names.Length; i++)
        {
            GameObject source = new GameObject(names[i]);
            source.transform.parent = transform;
            sources[i] = source.AddComponent<AudioSource>();
        }

        // Only the two music sources loop; the rest play once.
        sources[(int)Sources.menu].loop = true;
        sources[(int)Sources.game].loop = true;
    }

    public void PlaySource(Sources s)
    {
        if (isDisabled)
        {
            return;
        }

        if (s == Sources.menu)
        {
            sources[(int)Sources.game].Stop();
        }
        else if (s == Sources.game)
        {
            sources[(int)Sources.menu].Stop();
        }

        sources[(int)s].Play();
    }

    public void Enable()
    {
        isDisabled = false;
    }

    public void Disable()
    {
        isDisabled = true;

        foreach (AudioSource source in sources)
        {
            source.Stop();
        }
    }
}
