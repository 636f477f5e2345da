/*
 * Builds, tracks and scores the stickman fighters of a match. CreateStickman makes each fighter
 * from a prefab and applies level stats, item bonuses, tier stripes, scale and a collision layer
 * taken from a small pool. It also counts player and AI fighters and hooks their destruction, so
 * each death lowers a count and CheckFinish can end the match as a win with stars or as a loss.
 * DealDamage turns a collision between a damage dealer and a damage catcher into a block, normal
 * or power hit with random spread. A list of every registered fighter drives the bulk activity
 * switches and the pause that runs while the finish popup is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightersController : MonoBehaviour
{
    /// <summary>
    /// Multiplies each fighter's requested scale, so a parameter scale of 1.2 gives 1.2 × 0.75 =
    /// 0.9 times the prefab's scale.
    /// </summary>
    public const float defaultRagdollScale = 0.75f;
    /// <summary>
    /// Size of the collision layer pool; layers are looked up by the names "Ragdoll0" up to
    /// "Ragdoll5".
    /// </summary>
    public const int stickmanLayersNumber = 6;
    /// <summary>
    /// Free layer indices; InitFreeLayers pushes 0 to 5, so the first Pop returns 5.
    /// </summary>
    Stack<int> freeLayerNumbers;

    public GameObject RagdollPrefab;
    public GameObject SumoPrefab;

    public Sprite handBronzeStripe;
    public Sprite handSilverStripe;
    public Sprite handGoldenStripe;
    public Sprite legBronzeStripe;
    public Sprite legSilverStripe;
    public Sprite legGoldenStripe;
    public Sprite bodyBronzeStripe;
    public Sprite bodySilverStripe;
    public Sprite bodyGoldenStripe;
    public Sprite headBronzeStripe;
    public Sprite headSilverStripe;
    public Sprite headGoldenStripe;

    [HideInInspector]
    public RagdollController playerRagdollController;

    /// <summary>
    /// Live fighter counts that CheckFinish reads; they are changed only by CreateStickman,
    /// AddStickman and RemoveStickman.
    /// </summary>
    public int aiStickmenNumber { get; private set; }
    public int playerStickmenNumber { get; private set; }

    static FightersController _instance;
    /// <summary>
    /// Lazily finds the scene's controller and caches it; the static methods all go through this
    /// property.
    /// </summary>
    public static FightersController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FightersController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every registered fighter, which is the set that the bulk activity switches and the finish
    /// pause act on.
    /// </summary>
    List<RagdollController> allRagdolls;
    /// <summary>
    /// Non-null only while the finish popup has fighters paused; it holds exactly the fighters that
    /// TurnOffAllStickmen switched off.
    /// </summary>
    List<RagdollController> turnedOffStickmen;

    private void Awake()
    {
        // Runs before the listeners are added, so the lists and counts exist before any finish
        // popup event can call into them.
        InitVaraibles();

        // Opening the finish popup freezes the fight and closing it resumes, which is what lets a
        // resurrected player carry on.
        Game.instance.finishPopup.onOpenPanel.AddListener(TurnOffAllStickmen);
        Game.instance.finishPopup.onClosePanel.AddListener(TurnOnAllStickmen);
    }

    public void InitVaraibles()
    {
        InitFreeLayers();

        aiStickmenNumber = 0;
        playerStickmenNumber = 0;

        allRagdolls = new List<RagdollController>();
    }

    public int TakeFreeLayerNumber()
    {
        // When all six layers are taken, the pool is rebuilt full, so numbers start again from 5
        // and a layer can end up shared by two fighters.
        if (freeLayerNumbers == null || freeLayerNumbers.Count == 0)
        {
            Debug.Log("freeLayers not initialized. Initialisation");
            InitFreeLayers();
        }
        return freeLayerNumbers.Pop();
    }

    public void ReturnLayerNumberToFree(int number)
    {
        // If the pool was never built it is built full, and the returned number is already in it.
        if (freeLayerNumbers == null)
        {
            Debug.Log("freeLayers not initialized. Initialisation");
            InitFreeLayers();
            return;
        }
        freeLayerNumbers.Push(number);
    }

    /// <summary>
    /// Replaces any existing stack, so it discards the record of which numbers are in use.
    /// </summary>
    void InitFreeLayers()
    {
        freeLayerNumbers = new Stack<int>(stickmanLayersNumber);
        for (int i = 0; i < stickmanLayersNumber; i++)
        {
            freeLayerNumbers.Push(i);
        }
    }


    /// <summary>
    /// Handler for a player fighter's OnStartDestroyRagdoll; the count must drop before CheckFinish
    /// reads it.
    /// </summary>
    void DestroyPlayerCharacter(RagdollController ragdollController)
    {
        RemoveStickman(ragdollController, CharacterType.Player);
        CheckFinish();
    }

    void DestroyAICharacter(RagdollController ragdollController)
    {
        RemoveStickman(ragdollController, CharacterType.AI);
        CheckFinish();
    }

    /// <summary>
    /// Creates a stickman, chooses right script for it, and returns instance.
    /// </summary>
    public static GameObject CreateStickman(StickmanParametersInfo characterParameters, Vector3 startPosition, CharacterType characterType)
    {
        // A style of "sumo" picks the sumo prefab; any other style, including the empty default,
        // uses the regular ragdoll prefab.
        GameObject stickmanObject;
        if (characterParameters.style == "sumo")
        {
            stickmanObject = Instantiate(instance.SumoPrefab, startPosition, Quaternion.identity) as GameObject;
        }
        else
        {
            stickmanObject = Instantiate(instance.RagdollPrefab, startPosition, Quaternion.identity) as GameObject;
        }
        stickmanObject.SetActive(true);
        RagdollController fighter = stickmanObject.GetComponent<RagdollController>();

        // Player fighters lose their AI component and become the tracked, resurrectable player on
        // team 1. AI fighters keep it and join team 2. Any other type gets team 3, is not counted
        // and gets no destroy handler.
        switch (characterType)
        {
            case CharacterType.Player:
                Destroy(fighter.Head.GetComponent<AIRagdollController>());
                stickmanObject.name = "PlayerRagdoll";
                fighter.team = 1;
                FindObjectOfType<MyUICanvas>().playerFighter = fighter;
                instance.playerRagdollController = fighter;
                instance.playerStickmenNumber++;
                fighter.OnStartDestroyRagdoll += instance.DestroyPlayerCharacter;
                fighter.isResurrectable = true;
                break;
            case CharacterType.AI:
                stickmanObject.name = "AIRagdoll";
                fighter.team = 2;
                instance.aiStickmenNumber++;
                fighter.OnStartDestroyRagdoll += instance.DestroyAICharacter;
                break;
            default:
                Destroy(fighter.Head.GetComponent<AIRagdollController>());
                stickmanObject.name = "EmptyRagdoll";
                fighter.team = 3;
                break;
        }

        // Base stats come first because SetItemsBonuses adds onto additionalParameters rather than
        // replacing it.
        SetBaseParameters(fighter, characterParameters.stickmanLevel);
        SetItemsBonuses(fighter, characterParameters);
        SetStripes(fighter, characterParameters);
        SetScale(stickmanObject, characterParameters.scale * defaultRagdollScale);

        // Every call takes a pool number, so a fighter of any type uses up one of the six layers.
        RagdollToLayer(fighter.gameObject, "Ragdoll" + instance.TakeFreeLayerNumber());

        // Called only after stats, bonuses, stripes, scale and layer are all in place.
        fighter.Init();


        CameraScaler.AddObjectToList(fighter.Body);
        // Added without a duplicate check; the counts above were also raised directly, not through
        // AddStickman.
        instance.allRagdolls.Add(fighter);

        return stickmanObject;
    }

    /// <summary>
    /// Adds the bonus of each equipped item among the five slots; a slot with an empty ID is
    /// skipped. Bonuses pile up on the current additionalParameters, so calling this twice counts
    /// each item twice.
    /// </summary>
    public static void SetItemsBonuses(RagdollController ragdollController, StickmanParametersInfo parameters)
    {
        string id = parameters.leftHandID;
        ItemParameters item;
        if (id != string.Empty)
        {
            item = AllXmlParameters.itemsInfo.GetItemParameters(id);
            ragdollController.additionalParameters += item.bonus;
        }
        id = parameters.rightHandID;
        if (id != string.Empty)
        {
            item = AllXmlParameters.itemsInfo.GetItemParameters(id);
            ragdollController.additionalParameters += item.bonus;
        }
        id = parameters.helmetID;
        if (id != string.Empty)
        {
            item = AllXmlParameters.itemsInfo.GetItemParameters(id);
            ragdollController.additionalParameters += item.bonus;
        }
        id = parameters.bodyArmorID;
        if (id != string.Empty)
        {
            item = AllXmlParameters.itemsInfo.GetItemParameters(id);
            ragdollController.additionalParameters += item.bonus;
        }
        id = parameters.bootsID;
        if (id != string.Empty)
        {
            item = AllXmlParameters.itemsInfo.GetItemParameters(id);
            ragdollController.additionalParameters += item.bonus;
        }
    }

    public static void SetScale(GameObject Ragdoll, float scale)
    {
        // Multiplies the current local scale instead of setting it, so repeated calls compound.
        Ragdoll.transform.localScale = Ragdoll.transform.localScale * scale;
    }

    /// <summary>
    /// Sets the named layer on the root and on each direct child; deeper descendants keep their
    /// layer.
    /// </summary>
    static void RagdollToLayer(GameObject Ragdoll, string RagdollLayerName)
    {
        Ragdoll.layer = LayerMask.NameToLayer(RagdollLayerName);
        int childCount = Ragdoll.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            Ragdoll.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer(RagdollLayerName);
        }
    }

    static void SetBaseParameters(RagdollController fighter, int level)
    {
        fighter.baseParameters = AllXmlParameters.baseParametersInfo.GetBaseParameters(level).baseParameters;
    }

    /// <summary>
    /// The boots ID drives both leg stripes; each other slot drives its own body-part stripe.
    /// </summary>
    static void SetStripes(RagdollController fighter, StickmanParametersInfo parameters)
    {
        string id = parameters.leftHandID;
        SpriteRenderer stripeRenderer = fighter.leftHandStripe;
        DrawStripe(stripeRenderer, instance.handBronzeStripe, instance.handSilverStripe, instance.handGoldenStripe, id);
        id = parameters.rightHandID;
        stripeRenderer = fighter.rightHandStripe;
        DrawStripe(stripeRenderer, instance.handBronzeStripe, instance.handSilverStripe, instance.handGoldenStripe, id);
        id = parameters.bootsID;
        stripeRenderer = fighter.leftLegStripe;
        DrawStripe(stripeRenderer, instance.legBronzeStripe, instance.legSilverStripe, instance.legGoldenStripe, id);
        stripeRenderer = fighter.rightLegStripe;
        DrawStripe(stripeRenderer, instance.legBronzeStripe, instance.legSilverStripe, instance.legGoldenStripe, id);
        id = parameters.bodyArmorID;
        stripeRenderer = fighter.bodyStripe;
        DrawStripe(stripeRenderer, instance.bodyBronzeStripe, instance.bodySilverStripe, instance.bodyGoldenStripe, id);
        id = parameters.helmetID;
        stripeRenderer = fighter.headStripe;
        DrawStripe(stripeRenderer, instance.headBronzeStripe, instance.headSilverStripe, instance.headGoldenStripe, id);
    }

    /// <summary>
    /// An empty ID clears the stripe. An item class other than Bronze, Silver or Gold leaves the
    /// current sprite unchanged.
    /// </summary>
    static void DrawStripe(SpriteRenderer stripe, Sprite bronze, Sprite silver, Sprite golden, string itemID)
    {
        if (itemID != string.Empty)
        {
            var item = AllXmlParameters.itemsInfo.GetItemParameters(itemID);
            switch (item.itemClass)
            {
                case ItemClass.Bronze:
                    stripe.sprite = bronze;
                    break;
                case ItemClass.Silver:
                    stripe.sprite = silver;
                    break;
                case ItemClass.Gold:
                    stripe.sprite = golden;
                    break;
            }
        }
        else
        {
            stripe.sprite = null;
        }
    }

    public void CheckFinish()
    {
        // The win test comes first, so if both sides reach zero together the match counts as won.
        // The isShowing check stops a second completion while the popup is already up.
        if (aiStickmenNumber <= 0 && !Game.instance.finishPopup.isShowing)
        {
            int starsNumber = 0;
            float health = playerRagdollController.health;
            // Stars come from the player's raw health: 80 gives 3, 60 gives 2, and 50 or less
            // gives 1.
            if (health > 75)
            {
                starsNumber = 3;
            }
            else if (health > 50)
            {
                starsNumber = 2;
            }
            else
            {
                starsNumber = 1;
            }
            (Game.instance as MyGame).Complete(true, starsNumber);
        }
        else if (playerStickmenNumber <= 0 && !Game.instance.finishPopup.isShowing)
        {
            (Game.instance as MyGame).Complete(false,0);
        }
    }

    /// <summary>
    /// Registers a fighter only if it is not already listed, so a repeated call does not raise the
    /// count twice.
    /// </summary>
    public static void AddStickman(RagdollController ragdollController, CharacterType characterType)
    {
        if (instance.allRagdolls.IndexOf(ragdollController) == -1)
        {
            instance.allRagdolls.Add(ragdollController);
            switch (characterType)
            {
                case CharacterType.Player:
                    instance.playerStickmenNumber++;
                    break;
                case CharacterType.AI:
                    instance.aiStickmenNumber++;
                    break;
            }
        }
    }

    /// <summary>
    /// Lowers a count only if the fighter is still listed, so a second destroy event for the same
    /// fighter has no effect.
    /// </summary>
    public static void RemoveStickman(RagdollController ragdollController, CharacterType characterType)
    {
        if (instance.allRagdolls.IndexOf(ragdollController) > -1)
        {
            instance.allRagdolls.Remove(ragdollController);
            switch (characterType)
            {
                case CharacterType.Player:
                    instance.playerStickmenNumber--;
                    break;
                case CharacterType.AI:
                    instance.aiStickmenNumber--;
                    break;
            }
        }
    }

    public static void SwitchAllStickmanActivity(bool activate)
    {
        foreach (var ragdoll in instance.allRagdolls)
        {
            ragdoll.isActive = activate;
        }
    }

    public static void ResurrectPlayerStickman()
    {
        // Brings the player back at half of maximum health, then re-registers it, because its
        // death had removed it from the list and the player count.
        instance.playerRagdollController.Resurrect(instance.playerRagdollController.totalParameters.maxHealth * 0.5f);
        AddStickman(instance.playerRagdollController, CharacterType.Player);
    }

    /// <summary>
    /// Switches off only the fighters that are active and remembers them, so fighters that were
    /// already inactive stay that way when play resumes.
    /// </summary>
    public static void TurnOffAllStickmen()
    {
        // A second call before TurnOnAllStickmen is refused, so the first saved list is kept.
        if (instance.turnedOffStickmen != null)
        {
            Debug.LogError("Stickmen already turned off");
            return;
        }

        instance.turnedOffStickmen = new List<RagdollController>();
        foreach (var ragdoll in instance.allRagdolls)
        {
            if (ragdoll.isActive)
            {
                ragdoll.isActive = false;
                instance.turnedOffStickmen.Add(ragdoll);
            }
        }
    }

    public static void TurnOnAllStickmen()
    {
        if (instance.turnedOffStickmen == null)
        {
            Debug.LogError("No turned off stickmen");
            return;
        }

        foreach (var ragdoll in instance.turnedOffStickmen)
        {
            ragdoll.isActive = true;
        }
        // Clearing the list re-arms TurnOffAllStickmen for the next time the finish popup opens.
        instance.turnedOffStickmen = null;
    }

    public static void DealDamage(DamageDealer damageDealer, DamageCatcher damageCatcher, UnityEngine.Collision2D coll)
    {
        RagdollParameters dealerParameters = damageDealer.ragdollController.totalParameters;
        RagdollParameters catcherParameters = damageCatcher.ragdollController.totalParameters;

        int dealType;
        // dealType 0 is a block, 1 a normal hit and 2 a power hit. Rage against shield is a
        // weighted draw: with rage 3 and block 1, a draw below 3 out of 4 gives a power hit 75% of
        // the time.
        if (damageDealer.ragdollController.isRageMode && damageCatcher.ragdollController.isShield)
        {
            float rng = Random.Range(0f, dealerParameters.rage + catcherParameters.block);
            if (rng < dealerParameters.rage)
            {
                dealType = 2;
            }
            else
            {
                dealType = 0;
            }
        }
        else if (damageDealer.ragdollController.isRageMode)
        {
            dealType = 2;
        }
        else if (damageCatcher.ragdollController.isShield)
        {
            dealType = 0;
        }
        else
        {
            // Neither side is in a mode, so chances come from the stats. With rage 10 and block
            // 10, powerProb is 10 / 35 ≈ 0.286 and its square is about 0.082, and block works out
            // the same way, so about 8% of hits are blocks, 8% are power hits and the rest are
            // normal. Each chance is floored at 1%.
            float powerProb = dealerParameters.rage / (2.5f * catcherParameters.block + dealerParameters.rage);
            powerProb = Mathf.Max(0.01f, powerProb * powerProb);
            float block = catcherParameters.block / (catcherParameters.block + 2.5f * dealerParameters.rage);
            block = Mathf.Max(0.01f, block * block);
            float rng = Random.Range(0f, 1f);
            if (rng < block)
            {
                dealType = 0;
            }
            else if (rng > 1 - powerProb)
            {
                dealType = 2;
            }
            else
            {
                dealType = 1;
            }
        }

        // The type doubles as a damage floor: a block can deal 0, a normal hit at least 1 and a
        // power hit at least 2.
        float minDamage = dealType;

        float dealMultyplayer;
        switch (dealType)
        {
            case 0:
                dealMultyplayer = Random.Range(0.25f, 0.5f);
                break;
            case 2:
                dealMultyplayer = Random.Range(1.5f, 2f);
                break;
            default:
                dealMultyplayer = 1;
                break;
        }

        // Impact speed as a share of 90% of the faster fighter's top speed, clamped to 0–1; with a
        // top speed of 10, a relative speed of 9 or more gives full force.
        float speedMultyplayer = Mathf.Clamp01(coll.relativeVelocity.magnitude / (0.9f * Mathf.Max(dealerParameters.maxSpeed, catcherParameters.maxSpeed)));

        float attack = Random.Range(0.7f, 1.2f) * dealerParameters.attack * speedMultyplayer;
        float defence = Random.Range(0.5f, 1f) * catcherParameters.defence;

        // Example: attack 20 × 1.0 × speed 1 = 20, defence 10 × 0.75 = 7.5, so a normal hit deals
        // 12.5 before the per-part multipliers. If defence is larger than attack, the floor above
        // decides the damage.
        float totalDamage = (attack - defence) * dealMultyplayer;
        totalDamage = totalDamage * damageDealer.damageMultiplyer * damageCatcher.damageMultiplyer;
        totalDamage = Mathf.Max(minDamage, totalDamage);

        damageCatcher.ragdollController.RecieveDamage(totalDamage);

        switch (dealType)
        {
            case 0:
                GameVaraibles.instance.BlockSound.PlayOneShot();
                break;
            case 1:
                GameVaraibles.instance.PunchSound[0].PlayOneShot();
                break;
            case 2:
                GameVaraibles.instance.PowerSound.PlayOneShot();
                break;
        }
    }
}
