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
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime / fadeTime;
			foreach (tk2dSprite s in sprites) s.color = Color.Lerp(s.color, purple, t);
			yield return null;
		}
	}
}
