/*
 * Sets up a pickup carried by a balloon group. Awake turns the configured sprite names into ids on
 * two tk2d sprites: the tier base on AddonBase and the icon on AddonImage. SetupAddon then draws
 * either a magic effect or a bronze, silver or gold tier with an arrow type, and sets both
 * sprites. It copies amount, arrow type, addon type and the magic flag onto the Addon component of
 * AddonBase and moves this object to the given x. Awake must run before SetupAddon, because every
 * id starts at -1.
 */
using UnityEngine;

[System.Serializable]
public class Addons : BaseComplex {
    public Transform AddonBase;
    public string BronzeImage;
    public string SilverImage;
    public string GoldImage;
    public string MagicBaseImage;
    public Transform AddonImage;

    public string NormalArrowImage;
    public string MultiArrowImage;
    public string FireArrowImage;
    public string MetalArrowImage;
    public string HeavyArrowImage;
    public string MagicLifeImage;
    public string MagicLaserImage;
    public string MagicCoinsImage;

    protected bool isMagic = false;
    private int amount = 5;
    private ArrowTypes arrowType;

    private tk2dBaseSprite BaseBaseSprite;
    private tk2dBaseSprite AddonBaseSprite;

    private int bronzeId = -1;
    private int silverId = -1;
    private int goldId   = -1;
    private int magicId  = -1;
    private int normalId = -1;
    private int multiId  = -1;
    private int fireId   = -1;
    private int metalId  = -1;
    private int heavyId  = -1;

    private int normalUpgrId = -1;
    private int multiUpgrId  = -1;
    private int fireUpgrId   = -1;
    private int metalUpgrId  = -1;
    private int heavyUpgrId  = -1;
    private int lifeId       = -1;
    private int laserId      = -1;
    private int coinsId      = -1;

    /// <summary>
    /// Each id is looked up once here. An empty name skips GetSpriteIdByName and leaves that id at
    /// -1.
    /// </summary>
    public override void Awake () {
        BaseBaseSprite = AddonBase.GetComponent<tk2dBaseSprite>();
        AddonBaseSprite = AddonImage.GetComponent<tk2dBaseSprite>();

        bronzeId = BronzeImage.Length <= 0 ? -1 : BaseBaseSprite.GetSpriteIdByName(BronzeImage);
        silverId = SilverImage.Length <= 0 ? -1 : BaseBaseSprite.GetSpriteIdByName(SilverImage);
        goldId   = GoldImage.Length  <= 0 ? -1 : BaseBaseSprite.GetSpriteIdByName(GoldImage);
        magicId  = MagicBaseImage.Length <= 0 ? -1 : BaseBaseSprite.GetSpriteIdByName(MagicBaseImage);
        normalId = NormalArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(NormalArrowImage);
        multiId  = MultiArrowImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MultiArrowImage);
        fireId   = FireArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(FireArrowImage);
        metalId  = MetalArrowImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MetalArrowImage);
        heavyId  = HeavyArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(HeavyArrowImage);
        // An upgraded arrow icon is found under the plain icon name with "_u" appended, so each
        // configured arrow name needs a matching "_u" sprite.
        normalUpgrId = NormalArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(NormalArrowImage + "_u");
        multiUpgrId  = MultiArrowImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MultiArrowImage + "_u");
        fireUpgrId   = FireArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(FireArrowImage + "_u");
        metalUpgrId  = MetalArrowImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MetalArrowImage + "_u");
        heavyUpgrId  = HeavyArrowImage.Length  <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(HeavyArrowImage + "_u");
        lifeId       = MagicLifeImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MagicLifeImage);
        laserId      = MagicLaserImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MagicLaserImage);
        coinsId      = MagicCoinsImage.Length <= 0 ? -1 : AddonBaseSprite.GetSpriteIdByName(MagicCoinsImage);

        // The base sums the HP and rigidbody mass of the balloon children; the sprite ids play no
        // part in that.
        base.Awake();
    }

    public virtual void Start() {}

    /// <summary>
    /// xPos is converted with Convert.ToSingle, so any convertible number works, and y and z keep
    /// their values. amount and arrowType are fields, so a path that does not set them keeps the
    /// value from an earlier call.
    /// </summary>
    public virtual void SetupAddon(bool magic, object xPos) {

        int spriteId = -1;
        int addonId = -1;
        int addonType = -1;

        if (magic) {
            arrowType = ArrowTypes.normal;
            // Random.value is rounded to 0..100 and wrapped by the count of magic addons, e.g.
            // with 3 addons a roll of 47 gives index 2.
            int magicIndex = (int)(Mathf.Round(Random.value * 100) % Spawn.GetInstance().GetMagicAddonsLength());
            MagicAddon magicType = Spawn.GetInstance().GetMagicAdddonType(magicIndex);
            // if the player has no treasures to steal , dont throw the steal addon
            if (magicType == MagicAddon.LIFE && GameManager.GetInstance().stolenTreasures == 0)
                magicType = MagicAddon.LASERGUIDE;

            // Every magic pickup shows the magic base sprite. A type not matched below leaves
            // addonType and addonId at -1.
            spriteId = magicId;
            isMagic = true;
            if (magicType == MagicAddon.LASERGUIDE) {
                addonType = 0;
                amount = 1;
                addonId = laserId;
            }
            if (magicType == MagicAddon.LIFE) {
                addonType = 1;
                amount = 1;
                addonId = lifeId;
            }
            // Coins are the only magic kind with an amount above 1.
            if (magicType == MagicAddon.COIN) {
                addonType = 2;
                addonId = coinsId;
                amount = 3000;
            }
        }
        else {
            isMagic = false;
            // 50% bronze
            // 34% silver
            // 16% gold
            int roll = (int)Mathf.Round(Random.value * 100);
            spriteId = -1;
            if (roll <= 50)           { spriteId = bronzeId; amount = Spawn.GetInstance().GetDailyAmounts(0); }
            if (roll > 50 && roll <= 84)  { spriteId = silverId; amount = Spawn.GetInstance().GetDailyAmounts(1); }
            if (roll > 84)            { spriteId = goldId; amount = Spawn.GetInstance().GetDailyAmounts(2); }

            ArrowTypes aType = Spawn.GetInstance().GetAddonType();
            switch(aType) {
                // arrowUpgradeStatus index 0..4 follows normal, multi, fire, metal and heavy, and
                // any non-zero entry picks the "_u" icon. A type outside these cases leaves
                // addonId at -1 and arrowType unchanged.
                case ArrowTypes.normal : addonId = GameManager.GetInstance().arrowUpgradeStatus[0] == 0 ? normalId : normalUpgrId; arrowType = ArrowTypes.normal; break;
                case ArrowTypes.multi : addonId = GameManager.GetInstance().arrowUpgradeStatus[1] == 0 ? multiId : multiUpgrId; arrowType = ArrowTypes.multi; break;
                case ArrowTypes.fire : addonId = GameManager.GetInstance().arrowUpgradeStatus[2] == 0 ? fireId : fireUpgrId; arrowType = ArrowTypes.fire; break;
                case ArrowTypes.metal : addonId = GameManager.GetInstance().arrowUpgradeStatus[3] == 0 ? metalId : metalUpgrId; arrowType = ArrowTypes.metal; break;
                case ArrowTypes.heavy : addonId = GameManager.GetInstance().arrowUpgradeStatus[4] == 0 ? heavyId : heavyUpgrId; arrowType = ArrowTypes.heavy; break;
            }
        }

        BaseBaseSprite.spriteId = spriteId;
        AddonBaseSprite.spriteId = addonId;

        // The Addon fields are set directly, and the same values are then passed again to
        // SetUpAddon.
        AddonBase.GetComponent<Addon>().amount    = amount;
        AddonBase.GetComponent<Addon>().arrowType = arrowType;
        AddonBase.GetComponent<Addon>().addonType = addonType;
        AddonBase.GetComponent<Addon>().isMagic   = isMagic;

        AddonBase.GetComponent<Addon>().SetUpAddon(amount, arrowType, addonType, isMagic);

        Vector3 position = transform.position;
        position.x = System.Convert.ToSingle(xPos);
        transform.position = position;

    }

    /// <summary>
    /// AddonBase is detached first so it survives when Destroy removes this object and its
    /// remaining children.
    /// </summary>
    public virtual void ReleaseAddon() {

        AddonBase.parent = null;
        Destroy(this.gameObject);

    }

}
