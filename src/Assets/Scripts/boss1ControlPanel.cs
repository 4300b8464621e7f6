/*
 * Tracks a boss control panel's health and moves it through four damage stages as health falls
 * past 75%, 50%, 25% and zero of full health. Damage is the only entry point. Each stage plays a
 * sound, swaps the lights sprite, hides the previous effect group and starts a coroutine that
 * reveals the next group piece by piece. The last stage also tells the arm and turns off the
 * collider.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss1ControlPanel : MonoBehaviour {
    public GameObject myArm;
    public int fullHealth = 50;
    public tk2dSprite lights;
    public tk2dAnimatedSprite screenLarge;
    public GameObject screenSmall;
    public AudioClip damage1Sound;
    public GameObject[] damageEffects;
    /// <summary>
    /// Ranges 0 to 4, so each stage fires only once. OnEnable does not reset it.
    /// </summary>
    protected int damageState = 0;

    public float health = 50;

    public void OnEnable()
    {
        health = fullHealth;
    }

    public void LargePlayClaw()
    {
        screenLarge.Play("screenLargeClaw");
    }

    public void LargePlayWheels()
    {
        screenLarge.Play("screenLargeWheels");
    }

    public void Damage(float amt)
    {
        health -= amt;

        // The checks run in order, so one big hit can fire several stages. With fullHealth 50, a
        // hit of 30 leaves health at 20, which passes both 37.5 and 25, so stages 1 and 2 run in
        // the same call.
        if (health <= fullHealth * 0.75f && damageState == 0)
        {
            damageState = 1;
            audio.PlayOneShot(damage1Sound);
            lights.SetSprite("controlPanelLights02");
            StartCoroutine(PlayDamageEffects(damageEffects[0]));
        }
        if (health <= fullHealth * 0.50f && damageState == 1)
        {
            damageState = 2;
            audio.PlayOneShot(damage1Sound);
            lights.SetSprite("controlPanelLights03");
            damageEffects[0].SetActive(false);
            StartCoroutine(PlayDamageEffects(damageEffects[1]));
        }
        if (health <= fullHealth * 0.25f && damageState == 2)
        {
            damageState = 3;
            audio.PlayOneShot(damage1Sound);
            lights.SetSprite("controlPanelLights04");
            damageEffects[1].SetActive(false);
            StartCoroutine(PlayDamageEffects(damageEffects[2]));
        }
        if (health <= 0 && damageState < 4)
        {
            damageState = 4;
            audio.PlayOneShot(damage1Sound);
            lights.gameObject.SetActive(false);
            damageEffects[2].SetActive(false);
            StartCoroutine(PlayDamageEffects(damageEffects[3]));

            myArm.SendMessage("ControlPanelDestroyed");
            collider.enabled = false;

            Debug.Log("Arm Controller is Destroyed");
        }
    }

    public IEnumerator PlayDamageEffects(GameObject dmg)
    {
        Transform[] effects;
        dmg.SetActive(true);
        // The array also holds dmg's own transform. So the root is hidden too, and it comes back
        // first.
        effects = dmg.GetComponentsInChildren<Transform>();

        foreach (Transform fx in effects)
        {
            fx.gameObject.SetActive(false);
        }

        foreach (Transform fx in effects)
        {
            fx.gameObject.SetActive(true);
            // Children appear 0.1 seconds apart. A group of five transforms takes about half a
            // second.
            yield return new WaitForSeconds(0.1f);
        }
    }
}
