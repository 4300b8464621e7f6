/*
 * Fades every tk2dSprite under this object from its own starting colour to purple over fadeTime
 * seconds, one step per frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class backgroundManager : MonoBehaviour {

	public static backgroundManager instance;
	public Color purple = new Color(0.5f, 0, 0.5f, 1);
	public float fadeTime = 2;

	public virtual void Awake () {
		instance = this;
	}

	public virtual IEnumerator FadeToPurple () {
		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
		Color[] from = System.Array.ConvertAll(sprites, s => s.color);
		float t = 0;
		while (t < 1) {
			// At 60 frames a second with fadeTime 2, t gains 1/120 per frame, so the fade takes
			// 120 frames; Color.Lerp clamps t, so a last step past 1 still lands on purple.
			t += Time.deltaTime / fadeTime;
			for (int i = 0; i < sprites.Length; i++) sprites[i].color = Color.Lerp(from[i], purple, t);
			yield return null;
		}
	}
}
