using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematicLoader {

	public delegate void CinematicLoaderEvent();
    public static event CinematicLoaderEvent OnCinematicLoaded;
    private static bool loading = false;
    
    public static void LoadCinematic(AnimalType animalType)
    {    
        if (!loading)
        {
            loading = true;
            new Task(LoadCinematicCoroutine(animalType),true);
        }
    }

    private static IEnumerator LoadCinematicCoroutine(AnimalType animalType)
    {
        #if UNITY_EDITOR
        if (Time.frameCount < 2)
        {
            yield return null;
        }
        #endif
        
        Application.LoadLevelAdditiveAsync(animalType.ToString().ToLower() + "cinematic");

        // Wait for animal cinematic to initialize
        while (AnimalInCinematic.animalInCinematic == null)
        {
            yield return null;
        }

        // Load cinematic if its not loaded already
        if (Cinematic.cinematic == null)
        {
            Application.LoadLevelAdditiveAsync("cinematic");
            while (Cinematic.cinematic == null)
            {
                yield return null;
            }
        }

        // Call the callback
        if (OnCinematicLoaded != null)
        {
            OnCinematicLoaded();
        }

        loading = false;
    }
}
