/*
 * Shows a jetpack thruster and trails smoke from a coroutine until JetpackOff clears the shared
 * thrusting flag. FlipX mirrors the thruster between two fixed offsets and angles.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class upgradeJetPack : MonoBehaviour
{
    public tk2dAnimatedSprite thruster;
    bool thrusting;
    bool thrusterLeftFacing = true;

    public IEnumerator JetpackOn()
    {
        // If a loop is already running, a second start ends at once instead of spawning a parallel
        // smoke stream.
        if (!thrusting)
        {
            thrusting = true;
            thruster.renderer.enabled = true;

            // The flag is checked only after each 0.1 second wait, so one more smoke puff may
            // spawn after JetpackOff.
            while (thrusting)
            {
                Vector3 pos = transform.position;
                pos.y += 0.2f;
                baddieManagerScript.instance.SpawnSmoke(pos, true);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void JetpackOff()
    {

        if (thrusting)
        {
            thrusting = false;
            thruster.renderer.enabled = false;
        }
    }


    public void FlipX()
    {

        // The flag tracks the current side: left-facing moves to x 0.145 at 223 degrees, and the
        // other side moves to x -0.145 at 312 degrees.
        if (thrusterLeftFacing)
        {
            thruster.SendMessage("FlipX");
            thruster.transform.localPosition = new Vector3(.145f, .342f, -0.1f);

            float angle;
            Vector3 angles;

            angle = 223;
            angles = thruster.transform.eulerAngles;
            angles.z = angle;
            thruster.transform.eulerAngles = angles;
        }
        else
        {
            thruster.SendMessage("FlipX");
            thruster.transform.localPosition = new Vector3(-0.145f, .342f, -0.1f);

            float angle;
            Vector3 angles;

            angle = 312;
            angles = thruster.transform.eulerAngles;
            angles.z = angle;
            thruster.transform.eulerAngles = angles;
        }
        thrusterLeftFacing = !thrusterLeftFacing;
    }
}
