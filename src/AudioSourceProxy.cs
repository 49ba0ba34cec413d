/*
 * Snapshots sixteen AudioSource settings into serializable fields and writes them back.
 * CopyComponentValuesIntoProxy reads them from one component, and PasteProxyValuesIntoComponent
 * applies them to another. Equals compares two snapshots field by field. The clip and mixer output
 * are not among the copied settings.
 */
using UnityEngine;

//
// Summary:
//     Description for
//     UnityEngine.AudioSource
public class AudioSourceProxy : ComponentProxy {
    public bool mute;
    public bool bypassEffects;
    public bool bypassListenerEffects;
    public bool bypassReverbZones;
    public bool playOnAwake;
    public bool loop;
    public int priority;
    public float volume;
    public float pitch;
    public float spatialBlend;
    public float reverbZoneMix;
    public float dopplerLevel;
    public AudioRolloffMode rolloffMode;
    public float minDistance;
    public float maxDistance;
    public float spread;

    public override Component CopyComponentValuesIntoProxy(Component c) {
        // The cast throws InvalidCastException when c is a different component type.
        AudioSource audioSource = (AudioSource)c;
        mute = audioSource.mute;
        bypassEffects = audioSource.bypassEffects;
        bypassListenerEffects = audioSource.bypassListenerEffects;
        bypassReverbZones = audioSource.bypassReverbZones;
        playOnAwake = audioSource.playOnAwake;
        loop = audioSource.loop;
        priority = audioSource.priority;
        volume = audioSource.volume;
        pitch = audioSource.pitch;
        spatialBlend = audioSource.spatialBlend;
        reverbZoneMix = audioSource.reverbZoneMix;
        dopplerLevel = audioSource.dopplerLevel;
        rolloffMode = audioSource.rolloffMode;
        minDistance = audioSource.minDistance;
        maxDistance = audioSource.maxDistance;
        spread = audioSource.spread;
        // Returns the same component it read; nothing is written into it.
        return audioSource;
    }

    public override Component PasteProxyValuesIntoComponent(Component c) {
        // Writes the same sixteen settings in the same order they were read, overwriting the
        // target's current values.
        AudioSource audioSource = (AudioSource)c;
        audioSource.mute = mute;
        audioSource.bypassEffects = bypassEffects;
        audioSource.bypassListenerEffects = bypassListenerEffects;
        audioSource.bypassReverbZones = bypassReverbZones;
        audioSource.playOnAwake = playOnAwake;
        audioSource.loop = loop;
        audioSource.priority = priority;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.spatialBlend = spatialBlend;
        audioSource.reverbZoneMix = reverbZoneMix;
        audioSource.dopplerLevel = dopplerLevel;
        audioSource.rolloffMode = rolloffMode;
        audioSource.minDistance = minDistance;
        audioSource.maxDistance = maxDistance;
        audioSource.spread = spread;
        return audioSource;
    }

    /// <summary>
    /// Float fields use exact Equals, so a volume of 0.5 and one of 0.5000001 make two proxies
    /// unequal; rolloffMode compares by enum value.
    /// </summary>
    public bool Equals(AudioSourceProxy other) {
        if (other == null)
            return false;
        return mute.Equals(other.mute) && bypassEffects.Equals(other.bypassEffects) && bypassListenerEffects.Equals(other.bypassListenerEffects) && (bypassReverbZones.Equals(other.bypassReverbZones) && playOnAwake.Equals(other.playOnAwake)) && (loop.Equals(other.loop) && priority.Equals(other.priority) && (volume.Equals(other.volume) && pitch.Equals(other.pitch)) && (spatialBlend.Equals(other.spatialBlend) && reverbZoneMix.Equals(other.reverbZoneMix) && (dopplerLevel.Equals(other.dopplerLevel) && rolloffMode.Equals(other.rolloffMode)))) && (minDistance.Equals(other.minDistance) && maxDistance.Equals(other.maxDistance) && spread.Equals(other.spread));
    }

    public override bool Equals(object obj) {
        // A null argument or an object of another type gives false.
        return Equals(obj as AudioSourceProxy);
    }
}
