/*
 * Runs one stickman ragdoll: its health, timed shield and rage effects, timed limb spins, death,
 * teardown and resurrection. Damage and heals go through the private health setter, which raises
 * OnHealthChanged and refreshes the fill bars; at zero or below it kills the doll by freeing its
 * joints and moving its parts to an empty layer. A doll that can't be resurrected is torn down
 * part by part; once every part has called back, the controller frees its layer number, raises
 * OnRagdollDestroyed and destroys itself. Resurrection tweens the parts back to the pose recorded
 * in Start, waits until no other ragdoll overlaps, then restores physics and health. Start must
 * run before any health change, since it fills the part, joint and filler arrays.
 */
using System;
using UnityEngine;
using System.Collections;

public class RagdollController : MonoBehaviour
{
    /// <summary>
    /// Raised at death before the limbs are released, whether or not the doll is then torn down.
    /// </summary>
    public event Action<RagdollController> OnStartDestroyRagdoll;
    /// <summary>
    /// Raised from DestroyMaster after the last part has finished destroying, just before the
    /// GameObject is destroyed.
    /// </summary>
    public event Action<RagdollController> OnRagdollDestroyed;
    /// <summary>
    /// Receives the value passed to the health setter, before it is capped at the maximum.
    /// </summary>
    public event Action<float> OnHealthChanged;

    /// <summary>
    /// Seconds a shield or rage mode lasts once switched on; Update counts them down.
    /// </summary>
    private const float shieldTime = 5f; 
    private const float rageTime = 5f;
    public const float standartHeal = 15f;
    
    public int team;
    
    /// <summary>
    /// Cleared at death and set again only at the end of resurrection. While false, Update does
    /// nothing and KillCharacter returns early, so a dead doll can't die twice.
    /// </summary>
    private bool _isActive = true;
    public bool isActive
    {
        get { return _isActive; }
        set
        {
            _isActive = value;
            // Also gives or takes away control of the head's movement.
            Head.GetComponent<RagdollMoveController>().isControl = value;
        }
    }

    private float _health = 100;
    
    private RagdollParameters _baseParameters;
    public RagdollParameters baseParameters
    {
        get { return _baseParameters; }
        set
        {
            _baseParameters = value;
            UpdateTotalParameters();
        }
    }
    
    private RagdollParameters _additionalParameters;
    public RagdollParameters additionalParameters
    {
        get { return _additionalParameters; }
        set
        {
            _additionalParameters = value;
            UpdateTotalParameters();
        }
    }

    /// <summary>
    /// Base plus additional parameters, recomputed whenever either is assigned, so the parameters'
    /// + operator decides how they combine.
    /// </summary>
    private RagdollParameters _totalParameters;
    private void UpdateTotalParameters()
    {
        _totalParameters = _baseParameters + additionalParameters;
    }

    public RagdollParameters totalParameters
    {
        get { return _totalParameters; }
    }

    public SpriteRenderer[] sr_power;
    public SpriteRenderer[] sr_shield;
    private float currentShieldTimer = shieldTime;
    private float currentRageTimer = rageTime;

    private bool _isShield;

    public bool isShield
    {
        get { return _isShield; }
        set
        {
            // Only a real change touches the sprites and timer, so turning on a shield that is
            // already active does not extend it.
            if (_isShield != value)
            {
                _isShield = value;
                foreach (SpriteRenderer sr in sr_shield)
                    sr.enabled = _isShield;
                if (value)
                    currentShieldTimer = shieldTime;
            }
        }
    }

    private bool _isRageMode;

    public bool isRageMode
    {
        get { return _isRageMode; }
        set
        {
            // Unlike the shield, this runs on every assignment, so setting rage on while it is
            // active restarts its full time.
            _isRageMode = value;
            foreach (SpriteRenderer sr in sr_power)
                sr.enabled = _isRageMode;
            if (value)
                currentRageTimer = rageTime;
        }
    }

    public HingeJoint2D leftHandJoint, rightHandJoint, leftLegJoint, rightLegJoint;
    public GameObject Head, Body, LeftArm, RightArm, LeftHand, RightHand, LeftLeg, RightLeg, LeftShin, RightShin;
    private fillerScript[] fillers;
    private RagdollPart[] ragdollParts;

    /// <summary>
    /// Health lost from the current total maximum: with a maximum of 100 and health 40, it is 60.
    /// </summary>
    public float damage
    {
        get { return totalParameters.maxHealth - _health; }
    }
    
    public float health
    {
        get { return _health; }
        private set
        {
            // The event sees the uncapped value, for example 120 when healing past a maximum of
            // 100.
            if (OnHealthChanged != null)
                OnHealthChanged(value);

            _health = value;
            
            // Death is handled before the cap is applied. KillCharacter returns early for a doll
            // that is already inactive.
            if (_health <= 0)
            {
                CameraScaler.RemoveObjectFromList(Body);
                KillCharacter();
            }

            if (_health > totalParameters.maxHealth)
                _health = totalParameters.maxHealth;

            // Share of damage taken, passed to every filler: with a maximum of 100 and health 25,
            // this is 75 / 100 = 0.75.
            float progress = damage / totalParameters.maxHealth;

            foreach (fillerScript filler in fillers)
            {
                filler.UpdateFill(progress);
            }
        }
    }

    /// <summary>
    /// The percentage is taken of the base maximum, not the total, and the setter caps the result
    /// at the total maximum. For example, value 15 with a base maximum of 100 adds 15 points.
    /// </summary>
    public void HealPercent(float value)
    {
        GameVaraibles.instance.HealSound.PlayOneShot();
        health = health + baseParameters.maxHealth * value * 0.01f;
    }

    public void RecieveDamage(float damage)
    {
        // Only a living doll takes damage, so hits on a dead or resurrecting doll don't re-run the
        // death path. Health can still end below zero, for example 10 − 25 = −15.
        if (health > 0)
        {
            health -= damage;
        }
    }

    private void KillCharacter()
    {
        if (!isActive)
            return;

        if (OnStartDestroyRagdoll != null)
            OnStartDestroyRagdoll(this);

        // Update stops running once inactive, so a spin would never end on its timer.
        FinishSuperHit();
        // Clearing isActive marks the doll dead for Update and for later calls; the disabled
        // joints let the limbs fall apart.
        isActive = false;
        foreach (Joint2D joint in joints)
            joint.enabled = false;

        // Parts move to the RagdollEmpty layer until Resurrect and ActivateCoroutine move them
        // again.
        foreach (RagdollPart part in ragdollParts)
            part.gameObject.layer = LayerMask.NameToLayer("RagdollEmpty");

        // A resurrectable doll stays on the field until Resurrect or DestroyResurrectableDoll is
        // called.
        if (!isResurrectable)
            DestroyDoll();
    }

    public void DestroyResurrectableDoll()
    {
        DestroyDoll();
    }

    private void DestroyDoll()
    {
        // Counts the parts still being destroyed; each DestroyPart call is given PartDestroyed to
        // call back when done.
        undestroyedPart = ragdollParts.Length;
        foreach (RagdollPart part in ragdollParts)
        {
            part.DestroyPart(PartDestroyed);
        }
    }

    private void PartDestroyed()
    {
        // The master is destroyed once, when the last callback brings the count to zero.
        undestroyedPart--;
        if (undestroyedPart == 0)
        {
            DestroyMaster();
        }
    }
    
    public bool isResurrectable = false;

    private int undestroyedPart = 0;

    /// <summary>
    /// Pose of each part at the moment of resurrection, indexed like ragdollParts; the tween starts
    /// from it.
    /// </summary>
    private Vector3[] beforeResurrectPartPosition;
    private Vector3[] beforeResurrectPartRotation;

    public void Resurrect(float health)
    {
        // Only a dead doll, with health zero or below, can be resurrected.
        if (this.health > 0)
        {
            Debug.LogError("Stickman has flag isActive is true. Can not resurrect active stickman");
            return;
        }

        int ignoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");
        
        beforeResurrectPartPosition = new Vector3[ragdollParts.Length];
        beforeResurrectPartRotation = new Vector3[ragdollParts.Length];
        
        for (int i = 0; i < ragdollParts.Length; i++)
        {
            // Kinematic parts ignore physics while the tween places them, and they stay on the
            // Ignore Raycast layer until activation.
            ragdollParts[i].GetComponent<Rigidbody2D>().isKinematic = true;
            
            beforeResurrectPartPosition[i] = ragdollParts[i].transform.localPosition;
            beforeResurrectPartRotation[i] = ragdollParts[i].transform.localEulerAngles;
            
            ragdollParts[i].gameObject.layer = ignoreRaycastLayer;
        }
        
        // Drives a value from 0 to 1 over 2 seconds. Each update lerps every part from its
        // recorded pose to its Start pose, and on completion the requested health is passed on
        // boxed as an object.
        LeanTween.value(gameObject, 0f, 1f, 2f).setOnUpdate(ResurrectUpdateCallback)
            .setEase(LeanTweenType.easeInOutQuart)
            .setOnComplete(FinishResurrect, health);

        CameraScaler.AddObjectToList(Body.transform);
    }

    private void ResurrectUpdateCallback(float value)
    {
        for (int i = 0; i < ragdollParts.Length; i++)
        {
            ragdollParts[i].transform.localPosition = Vector3.Lerp(beforeResurrectPartPosition[i], startPartsPositions[i], value);
            ragdollParts[i].transform.localEulerAngles = Vector3.Lerp(beforeResurrectPartRotation[i], startPartsRotations[i], value);
        }
    }

    private void FinishResurrect(object health)
    {
        // The tween hands back its completion argument as object, so it is cast back to float.
        StartCoroutine(ActivateCoroutine((float)health));
    }

    private const int ragdollLayersCount = 6;

    IEnumerator ActivateCoroutine(float health)
    {
        CircleCollider2D coll = GetComponent<CircleCollider2D>();
        Bounds collBounds = coll.bounds;

        // Holds the five ragdoll layer names other than this doll's own, so the overlap test
        // ignores the doll itself. With its own layer Ragdoll2, it holds Ragdoll1, 3, 4, 5 and 6.
        string[] layerNames = new string[(ragdollLayersCount - 1)];

        int index = 0;
        for (int i = 0; i < ragdollLayersCount; i++)
        {
            string newLayer = String.Format("Ragdoll{0}", i + 1);
            if (newLayer.Equals(LayerMask.LayerToName(gameObject.layer)))
                continue;

            layerNames[index++] = newLayer;
        }

        int layers = LayerMask.GetMask(layerNames);

        Vector2 point = collBounds.center;
        // The circle uses the bounds of this object's CircleCollider2D, with half the bounds width
        // as the radius.
        float radius = collBounds.extents.x;

        Collider2D[] colliders = null;
        // Checks once per frame and continues only when no collider on another doll's layer lies
        // inside the circle, so the revived doll isn't activated inside another one.
        do
        {
            colliders = Physics2D.OverlapCircleAll(point, radius, layers);

            if (colliders != null)
            {
                print("colliders lenght = " + colliders.Length);
                foreach (Collider2D c in colliders)
                {
                    print(c.name);
                }
            }
            else
            {
                print("colliders null");
            }

            yield return null;
        }while (colliders.Length > 0);


        // Joints and physics return and the parts rejoin the doll's own layer before health is
        // set. Going through the setter refreshes the fillers and raises OnHealthChanged.
        foreach (Joint2D joint in joints)
            joint.enabled = true;
        
        foreach (RagdollPart part in ragdollParts)
        {
            part.GetComponent<Rigidbody2D>().isKinematic = false;
            part.gameObject.layer = gameObject.layer;
        }
            

        this.health = health;
        isActive = true;
    }
    
    
    private void DestroyMaster()
    {
        string layerName = LayerMask.LayerToName(gameObject.layer);
        // The layer number is read from the last character of the layer name (Ragdoll3 gives 3)
        // and returned to the pool of free layer numbers.
        int stickmanNumber = int.Parse(layerName.Substring(layerName.Length - 1));
        FightersController.instance.ReturnLayerNumberToFree(stickmanNumber);
        
        if (OnRagdollDestroyed != null)
            OnRagdollDestroyed(this);
        
        Destroy(gameObject);
    }

    public void FinishSuperHit()
    {
        // Ends any spin that is still running before its timer runs out, and its looped sound.
        if (handMode == 1)
        {
            GameVaraibles.instance.FistSound.Stop();
            slowarm();
        }

        if (legMode == 1)
        {
            GameVaraibles.instance.FootSound.Stop();
            slowleg();
        }
    }

    public SpriteRenderer leftHandStripe, rightHandStripe, leftLegStripe, rightLegStripe, bodyStripe, headStripe;

    private Joint2D[] joints;

    void Start()
    {
        // Gathers child components once; the health setter, death and resurrection all rely on
        // these arrays.
        fillers = GetComponentsInChildren<fillerScript>();
        joints = GetComponentsInChildren<Joint2D>();
        ragdollParts = GetComponentsInChildren<RagdollPart>();

        // Turning rage off hides the power sprites. Turning the shield off changes nothing here,
        // since the shield already starts off.
        isShield = false;
        isRageMode = false;

#region Setting_Stickmans
        // Links every damage dealer, damage catcher and pusher under the doll back to this
        // controller.
        DamageDealer[] dds = GetComponentsInChildren<DamageDealer>();
        foreach (DamageDealer dd in dds)
            dd.ragdollController = this;

        DamageCatcher[] dcs = GetComponentsInChildren<DamageCatcher>();
        foreach (DamageCatcher dc in dcs)
            dc.ragdollController = this;

        RigidbodyPusher[] rps = GetComponentsInChildren<RigidbodyPusher>();
        foreach (RigidbodyPusher rp in rps)
            rp.ragdollController = this;
#endregion
        

        // Rest pose of each part, relative to its parent; resurrection tweens the parts back to
        // it.
        startPartsPositions = new Vector3[ragdollParts.Length];
        startPartsRotations = new Vector3[ragdollParts.Length];
        for (int i = 0; i < ragdollParts.Length; i++)
        {
            startPartsPositions[i] = ragdollParts[i].transform.localPosition;
            startPartsRotations[i] = ragdollParts[i].transform.localEulerAngles;
        }
    }

    /// <summary>
    /// Sets health directly, skipping the setter, so no event fires and the fillers are not
    /// updated.
    /// </summary>
    public void Init()
    {
        _health = totalParameters.maxHealth;
    }

    private Vector3[] startPartsPositions;
    private Vector3[] startPartsRotations;

    private float timeforhand = 5;
    private float timeforleg = 5;

    JointMotor2D tempMotor;

    /// <summary>
    /// When on, it frees the joint from its limits and drives it at the given speed with torque
    /// 500. When off, it restores the limits, stops the motor and ignores the speed.
    /// </summary>
    void setmotor(HingeJoint2D thisjoint, float speed, bool isTurnOn = true)
    {
        if (isTurnOn)
        {
            thisjoint.useLimits = false;
            tempMotor = thisjoint.motor;
            tempMotor.maxMotorTorque = 500;
            tempMotor.motorSpeed = speed;
            thisjoint.motor = tempMotor;
            thisjoint.useMotor = true;
        }
        else
        {
            thisjoint.useLimits = true;
            thisjoint.useMotor = false;
        }
    }

    /// <summary>
    /// 1 while the arms or legs are spinning and 0 otherwise; Update and FinishSuperHit check
    /// these.
    /// </summary>
    int handMode = 0;
    int legMode = 0;

    float handTimer;
    float legTimer;

    /// <summary>
    /// Whole turns already added to each joint's limits by earlier spins.
    /// </summary>
    int prev_dif_lefthand = 0;
    int prev_dif_righthand = 0;
    int prev_dif_leftleg = 0;
    int prev_dif_rightleg = 0;

    int dif;
    
    JointAngleLimits2D tempLimits;

    /// <summary>
    /// The two arms spin in opposite directions for timeforhand seconds, after which Update calls
    /// slowarm.
    /// </summary>
    public void startarm()
    {
        setmotor(leftHandJoint, -1000, true);
        setmotor(rightHandJoint, 1000, true);
        handMode = 1;
        handTimer = timeforhand;
    }

    public void startleg()
    {
        setmotor(leftLegJoint, -1000, true);
        setmotor(rightLegJoint, 1000, true);

        legMode = 1;

        legTimer = timeforleg;
    }

    public void slowarm()
    {

        // Shifts the limits by the whole turns made since the last shift, so the current angle
        // lands back inside them. With angle 1000 and no earlier turns, floor(1000 / 360) = 2, so
        // both limits move by 720 and the stored turn count becomes 2.
        dif = Mathf.FloorToInt(leftHandJoint.jointAngle / 360f) - prev_dif_lefthand;
        tempLimits = leftHandJoint.limits;
        tempLimits.max += 360 * dif;
        tempLimits.min += 360 * dif;
        leftHandJoint.limits = tempLimits;
        prev_dif_lefthand += dif;
        
        dif = Mathf.FloorToInt(rightHandJoint.jointAngle / 360f) - prev_dif_righthand;
        tempLimits = rightHandJoint.limits;
        tempLimits.max += 360 * dif;
        tempLimits.min += 360 * dif;
        rightHandJoint.limits = tempLimits;
        prev_dif_righthand += dif;

        setmotor(leftHandJoint, -1000, false);
        setmotor(rightHandJoint, 1000, false);
        handMode = 0;
    }

    /// <summary>
    /// Works like slowarm, but on the leg joints with their own turn counts.
    /// </summary>
    public void slowleg()
    {
        dif = Mathf.FloorToInt(leftLegJoint.jointAngle / 360f) - prev_dif_leftleg;
        tempLimits = leftLegJoint.limits;
        tempLimits.max += 360*dif;
        tempLimits.min += 360*dif;
        leftLegJoint.limits = tempLimits;
        prev_dif_leftleg += dif;

        dif = Mathf.FloorToInt(rightLegJoint.jointAngle / 360f) - prev_dif_rightleg;
        tempLimits = rightLegJoint.limits;
        tempLimits.max += 360*dif;
        tempLimits.min += 360*dif;
        rightLegJoint.limits = tempLimits;
        prev_dif_rightleg += dif;

        setmotor(leftLegJoint, -1000, false);
        setmotor(rightLegJoint, 1000, false);

        legMode = 0;
    }

    void Update()
    {
        // Nothing counts down while the doll is dead or the pause popup is showing, so spin,
        // shield and rage time stay frozen.
        if (!isActive || Game.instance.pausePopup.isShowing)
            return;

        if (handMode == 1)
        {
            // During a spin, the looped sound is restarted whenever it is found not playing.
            if (!GameVaraibles.instance.FistSound.GetComponent<AudioSource>().isPlaying)
                GameVaraibles.instance.FistSound.PlayLoop();
            handTimer -= Time.deltaTime;
            if (handTimer <= 0)
            {
                GameVaraibles.instance.FistSound.Stop();
                slowarm();
            }
        }

        if (legMode == 1)
        {
            if (!GameVaraibles.instance.FootSound.GetComponent<AudioSource>().isPlaying)
                GameVaraibles.instance.FootSound.PlayLoop();
            legTimer -= Time.deltaTime;
            if (legTimer <= 0)
            {
                GameVaraibles.instance.FootSound.Stop();
                slowleg();
            }
        }

        // Shield and rage end through their setters, which also hide their sprites.
        if (_isShield)
        {
            currentShieldTimer -= Time.deltaTime;
            if (currentShieldTimer <= 0)
            {
                isShield = false;
            }
        }

        if (_isRageMode)
        {
            currentRageTimer -= Time.deltaTime;
            if (currentRageTimer <= 0)
            {
                isRageMode = false;
            }
        }
    }
}
