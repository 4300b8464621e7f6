/*
 * Coroutine helpers that wait while honoring the game's global pause flag.
 */
using UnityEngine;
using System.Collections;

public static class Wait {
    public static IEnumerator WaitForSecondsAndPause(float delay)
    {
        float cnt = 0f;
        while (cnt < delay)
        {
            // Paused frames add no time, so each pause lengthens the real wait.
            if(!gameManager.gamePaused)
                cnt += Time.deltaTime;
                
            yield return null;
        }
    }
    
    public static IEnumerator OnUnpaused()
    {
    while(true)
    {
    // Ends at once, without yielding a frame, if the game is not paused.
    if(!gameManager.gamePaused)
    yield break;
    yield return null;
    
    }
    }

}
