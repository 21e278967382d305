/*
 * Plays pooled particle effects by name. ParticleEffect pairs an id with a prefab in an array set
 * in the inspector, and Awake indexes that array by id. PlayParticleEffect takes the next instance
 * of the prefab from CFX_SpawnSystem. It then places, tags, tilts and optionally parents that
 * instance before playing it.
 */
using System;

[Serializable]
public class ParticleEffect {
  public string id;
  public UnityEngine.GameObject pfx;
  public ParticleEffect() {
  }
}
[Serializable]
public class ParticleFX : UnityEngine.MonoBehaviour {
  public ParticleEffect[] particleEffects;
  /// <summary>
  /// Maps each effect id to its index in particleEffects.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, int> myParticleEffects;
  [NonSerialized]
  private static ParticleFX Instance;
  public ParticleFX() {
    this.myParticleEffects = new System.Collections.Generic.Dictionary<string, int>();
  }
  public static ParticleFX GetInstance() {
    return ParticleFX.Instance;
  }
  public virtual void Awake() {
    ParticleFX.Instance = this;
    int i = 0;
    for (; (i < this.particleEffects.Length); i++) {
      // Dictionary.Add throws on a repeated id, so every id in the array must be different.
      this.myParticleEffects.Add(this.particleEffects[i].id, i);
    }
    
  }
  public virtual UnityEngine.GameObject PlayParticleEffect(string id, UnityEngine.Vector3 pos) { return this.PlayParticleEffect(id, pos, 0f, null); }
  public virtual UnityEngine.GameObject PlayParticleEffect(string id, UnityEngine.Vector3 pos, float rot, UnityEngine.Transform parentGo) {
    UnityEngine.GameObject effect;
    effect = null;
    // An unknown id returns null and logs nothing.
    if (this.myParticleEffects.ContainsKey(id)) {
      effect = CFX_SpawnSystem.GetNextObject(this.particleEffects[this.myParticleEffects[id]].pfx, true);
      if ((effect != null)) {
        effect.SetActive(true);
        effect.transform.position = pos;
        effect.tag = "particle";
        UnityEngine.Vector3 angles = effect.transform.eulerAngles;
        // Only the x euler angle is replaced; the y and z angles kept from the pooled instance
        // stay as they were.
        angles.x = rot;
        effect.transform.eulerAngles = angles;
        if ((parentGo != null)) {
          effect.transform.parent = parentGo;
        }
        
        ((UnityEngine.ParticleSystem)((effect).GetComponent(typeof(UnityEngine.ParticleSystem)))).Play();
      }
      else {
        // The message shows the effect's array index.
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Can´t instantiate the particle system ´", this.myParticleEffects[id]), "´."));
      }
      
    }
    
    return effect;
  }
}
