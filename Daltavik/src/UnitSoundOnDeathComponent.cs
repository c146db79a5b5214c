/*
 * Plays the configured sound on channel 4 when the unit receives OnDeath, unless the sound is
 * None.
 */
using UnityEngine;

public class UnitSoundOnDeathComponent : MonoBehaviour {

    public SoundManager.SEData se = SoundManager.SEData.None;


    void OnDeath() {
        if (se != SoundManager.SEData.None) {
            SoundManager.instance.PlaySE(se,4);
        }
    }
}
