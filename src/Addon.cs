/*
 * Moves a dropped pickup. Once it falls fast enough, it detaches from its parent Addons and flies
 * to a target, then grants its reward on arrival and destroys itself. SetUpAddon sets the amount,
 * arrow type, magic kind and flag before release. Normal pickups fly to their arrow type's button
 * and add ammunition. Magic ones fly to the gun and give a laser guide, a recovered treasure or
 * coins, chosen by addonType. Flight and reward happen only in the playing, boss and final boss
 * states.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

[Serializable]
public class Addon : MonoBehaviour
{
    public int amount;

    public ArrowTypes arrowType;

    public bool isMagic;

    public int addonType;

    private GameObject target;

    private GameManager Manager;

    private bool released;

    public Addon()
    {
        // Defaults are 5 units and an addonType of -1, which matches no magic case.
        amount = 5;
        addonType = -1;
    }

    public virtual void SetUpAddon(int amnt, ArrowTypes arrType, int addnType, bool magic)
    {
        amount = amnt;
        arrowType = arrType;
        addonType = addnType;
        isMagic = magic;
    }

    public virtual void Start()
    {
        target = GameObject.Find("ArrowButtonContainer");
        Manager = GameManager.GetInstance();
    }

    public virtual void FixedUpdate()
    {
        if (released) return;
        // Waits until the body falls faster than 800 units per second; a slower or rising body
        // keeps waiting.
        if (transform.rigidbody.velocity.y >= -800f) return;
        // Set first so the release runs only once.
        released = true;
        transform.position = new Vector3(transform.position.x, transform.position.y, -160f);
        // The parent must carry an Addons component, otherwise addons is null and the next call
        // fails.
        Addons addons = transform.parent.GetComponent(typeof(Addons)) as Addons;
        addons.ReleaseAddon();
        GameObject destination = (!isMagic ? GameObject.Find("ArrowButtonContainer") : GameObject.Find("Gun"));
        if (destination != null)
        {
            Vector3 position;
            if (isMagic)
            {
                position = destination.transform.position;
                // A life pickup is redirected only when treasure was stolen. One pig is removed,
                // the children are cleared, and the sprite becomes the target treasure's image,
                // whose position is the destination.
                if (addonType == 1 && GameManager.GetInstance().stolenTreasures > 0)
                {
                    GameManager.GetInstance().RemoveOnePig(false);
                    LostTreasureDisplay inst = LostTreasureDisplay.GetInstance();
                    if (inst != null)
                    {
                        tk2dSprite targetTreasure = inst.GetTargetTreasureSprite(GameManager.GetInstance().stolenTreasures);
                        if (targetTreasure != null)
                        {
                            foreach (Transform child in this.transform)
                            {
                                if (child != null) Destroy(child.gameObject);
                            }
                            tk2dSprite sprite = this.transform.GetComponent(typeof(tk2dSprite)) as tk2dSprite;
                            sprite.spriteId = targetTreasure.spriteId;
                            position = targetTreasure.transform.position;
                        }
                    }
                }
            }
            else position = (destination.GetComponent(typeof(RadioGroup)) as RadioGroup).Buttons[(int)arrowType].GetPosition();
            // Depth at the end of the flight, separate from the release depth of -160.
            position.z = -285f;
            float distance = Vector3.Distance(transform.position, position);
            // A constant speed of 1600 units per second: a target 800 units away takes 0.5
            // seconds.
            float time = distance / 1600f;
            // Outside these states no tween starts, so HarvestTheGoods is not called and nothing
            // here destroys the object.
            if (Spawn.GetInstance().currentPlayState == PlayState.PLAYING
                || Spawn.GetInstance().currentPlayState == PlayState.BOSS
                || Spawn.GetInstance().currentPlayState == PlayState.FINAL_BOSS)
                HOTween.To(transform, time, new TweenParms()
                .Prop("position", position)
                .OnComplete(HarvestTheGoods));
        }
    }

    public virtual void HarvestTheGoods()
    {
        // The state is checked again because it may change during the flight; the object is
        // destroyed at the end in every state.
        if (Spawn.GetInstance().currentPlayState == PlayState.PLAYING
            || Spawn.GetInstance().currentPlayState == PlayState.BOSS
            || Spawn.GetInstance().currentPlayState == PlayState.FINAL_BOSS)
            if (isMagic)
            {
                // addonType values other than 0, 1 and 2 get only the particle effect.
                switch (addonType)
                {
                    case 0:
                        {
                            GunHandler handler = GameObject.Find("GunHandle").GetComponent(typeof(GunHandler)) as GunHandler;
                            handler.ShowLaserGuide(30f);
                            GameAudioManager.GetInstance().PlaySound("PICKUP_LASER", false);
                            break;
                        }
                    case 1:
                        {
                            GameAudioManager.GetInstance().PlaySound("PICKUP_LIFE", false);
                            LostTreasureDisplay.GetInstance().UpdateDisplay();
                            break;
                        }
                    case 2:
                        {
                            GameManager.GetInstance().AddCoins(amount);
                            GameAudioManager.GetInstance().PlaySound("PICKUP_COINS", false);
                            break;
                        }
                }
                ParticleFX.GetInstance().PlayParticleEffect("PICKUP_AMMO", transform.position, 0f, null);
            }
            else
            {
                Manager.SetArrowAmount(arrowType, amount, false);
                GameAudioManager.GetInstance().PlaySound("PICKUP_AMMO", false);
                ParticleFX.GetInstance().PlayParticleEffect("PICKUP_AMMO", transform.position, 0f, null);
            }
        Destroy(this.gameObject);
    }
}
