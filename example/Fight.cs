// The "Game" scene: the arena with its camera and walls, the fighters' ragdoll and sumo prefabs,
// the fight's HUD (health bars, avatars, punch and kick, boosters) and its popups.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    static class Fight
    {
        /// <summary>
        /// Builds the scene in dependency order: the click sounds, camera, canvas and MyGame come
        /// first because later steps hand them out, and the popups are made last and stored on the
        /// component that opens them: MyGame for pause and finish, GameController for countdown and
        /// level up.
        /// </summary>
        public static void Build()
        {
            NTSound down, up;
            Shared.Sounds(out down, out up);
            Camera camera = Shared.MainCamera(new Vector3(0, 0, -10));
            Transform canvas = Shared.Canvas();
            MyGame game = Shared.MainObject<MyGame>(canvas, down, up);

            // GameController sits on the camera object and receives the arena references below;
            // the same object also gets a CameraScaler with a scale time of 0.3.
            GameController controller = camera.gameObject.AddComponent<GameController>();
            camera.gameObject.AddComponent<CameraScaler>().scaleTime = 0.3f;
            controller.ArenaBack = Ui.Thing("Arena", null, Vector3.zero).AddComponent<SpriteRenderer>();
            // The four wall colliders are children of one Walls object and all start at the origin
            // with default size; this method neither places nor sizes them.
            Transform walls = Ui.Thing("Walls", null, Vector3.zero).transform;
            controller.Bottom = Ui.Thing("Bottom", walls, Vector3.zero).AddComponent<BoxCollider2D>();
            controller.Top = Ui.Thing("Top", walls, Vector3.zero).AddComponent<BoxCollider2D>();
            controller.Left = Ui.Thing("Left", walls, Vector3.zero).AddComponent<BoxCollider2D>();
            controller.Right = Ui.Thing("Right", walls, Vector3.zero).AddComponent<BoxCollider2D>();
            controller.stickmanShadowSprite = Ui.Blank("shadow");

            // FightersController gets both fighter prefabs, the regular ragdoll and the wider
            // sumo, plus twelve stripe sprites: one per tier (bronze, silver, golden) for each of
            // hand, leg, body and head.
            FightersController fighters = Ui.Thing("Fighters", null, Vector3.zero).AddComponent<FightersController>();
            fighters.RagdollPrefab = Ragdoll("Ragdoll", false);
            fighters.SumoPrefab = Ragdoll("Sumo", true);
            fighters.handBronzeStripe = Ui.Blank("hand_stripe_bronze");
            fighters.handSilverStripe = Ui.Blank("hand_stripe_silver");
            fighters.handGoldenStripe = Ui.Blank("hand_stripe_golden");
            fighters.legBronzeStripe = Ui.Blank("leg_stripe_bronze");
            fighters.legSilverStripe = Ui.Blank("leg_stripe_silver");
            fighters.legGoldenStripe = Ui.Blank("leg_stripe_golden");
            fighters.bodyBronzeStripe = Ui.Blank("body_stripe_bronze");
            fighters.bodySilverStripe = Ui.Blank("body_stripe_silver");
            fighters.bodyGoldenStripe = Ui.Blank("body_stripe_golden");
            fighters.headBronzeStripe = Ui.Blank("head_stripe_bronze");
            fighters.headSilverStripe = Ui.Blank("head_stripe_silver");
            fighters.headGoldenStripe = Ui.Blank("head_stripe_golden");

            GameVariables(canvas);
            Hud(canvas, controller, game, down, up);
            game.pausePopup = Pause(canvas, game);
            game.finishPopup = Finish(canvas);
            // The countdown popup carries only its text and closes itself after 3 seconds through
            // closeAfter.
            controller.countDownPopup = Ui.Popup(canvas, "CountDown");
            controller.countDownPopup.closeAfter = 3f;
            Ui.Label(controller.countDownPopup.transform, "Text", "Ready? Fight!");
            controller.levelUpPopup = LevelUp(canvas);
        }

        static void GameVariables(Transform canvas)
        {
            // GameVaraibles lives on its own root object; every sound is created as a child of
            // that object's transform, while the three labels go on the canvas with the HUD.
            GameVaraibles variables = Ui.Thing("GameVaraibles", null, Vector3.zero).AddComponent<GameVaraibles>();
            Transform t = variables.transform;
            variables.UpSound = Ui.Sound(t, "Up");
            variables.DownSound = Ui.Sound(t, "Down");
            variables.HealSound = Ui.Sound(t, "Heal");
            // PunchSound is an array of two sounds, Punch1 then Punch2, unlike the single-sound
            // fields around it.
            variables.PunchSound = new[] { Ui.Sound(t, "Punch1"), Ui.Sound(t, "Punch2") };
            variables.BlockSound = Ui.Sound(t, "Block");
            variables.PowerSound = Ui.Sound(t, "Power");
            variables.ShieldSound = Ui.Sound(t, "ShieldHit");
            variables.FistSound = Ui.Sound(t, "Fist");
            variables.FootSound = Ui.Sound(t, "Foot");
            variables.WinSound = Ui.Sound(t, "Win");
            variables.LoseSound = Ui.Sound(t, "Lose");
            variables.LevelUpSound = Ui.Sound(t, "LevelUp");
            variables.LevelLabel = Ui.Label(canvas, "LevelLabel");
            variables.HintLabel = Ui.Label(canvas, "HintLabel");
            variables.ScoreLabel = Ui.Label(canvas, "ScoreLabel");
        }

        /// <summary>
        /// Wires the fight HUD: health bars and avatars for the player and the enemy go straight
        /// onto GameController, and every button made here gets the down and up click sounds.
        /// </summary>
        static void Hud(Transform canvas, GameController controller, MyGame game, NTSound down, NTSound up)
        {
            // MyUICanvas is added to the canvas itself and is the target of the Punch and Kick
            // buttons through its PunchClick and KickClick methods.
            MyUICanvas input = canvas.gameObject.AddComponent<MyUICanvas>();
            controller.stickmanHealthBar = Ui.Bar(canvas, "PlayerHealth");
            controller.enemyHealthBar = Ui.Bar(canvas, "EnemyHealth");
            controller.stickmanAvatar = Avatar(canvas, "PlayerAvatar");
            controller.enemyAvatar = Avatar(canvas, "EnemyAvatar");
            Ui.ClickSounds(Ui.Btn(canvas, "Punch", input, "PunchClick"), down, up);
            Ui.ClickSounds(Ui.Btn(canvas, "Kick", input, "KickClick"), down, up);
            // The pause button calls InvokePause on MyGame with the argument 0f.
            Ui.ClickSounds(Ui.Btn(canvas, "PauseButton", game, "InvokePause", 0f), down, up);

            // All three boosters share one BonusController on the Boosters node, which is given
            // the shop popup's PopupPanel; this method never assigns game.shopPopup, so it must
            // already be non-null here or the GetComponent call throws.
            BonusController bonus = Ui.Node("Boosters", canvas).AddComponent<BonusController>();
            bonus.inAppShop = game.shopPopup.GetComponent<PopupPanel>();
            // Builds one booster: a button under Boosters that calls the named BonusController
            // method, with click sounds and a CooldownButton, and returns the cooldown so the
            // controller's fields hold the cooldown rather than the button.
            Func<string, string, CooldownButton> booster = (name, method) =>
            {
                Button button = Ui.Btn(bonus.transform, name, bonus, method);
                Ui.ClickSounds(button, down, up);
                CooldownButton cooldown = button.gameObject.AddComponent<CooldownButton>();
                // BonusController starts the cooldown itself when a booster is used.
                cooldown.alwaysCountOnClick = false;
                return cooldown;
            };
            bonus.HealthButton = booster("Heal", "ClickHealBonus");
            bonus.PowerButton = booster("Rage", "ClickPowerBonus");
            bonus.ShieldButton = booster("Shield", "ClickShieldBonus");
            // Each count label is a child of its own booster button, reached through the
            // CooldownButton's transform, so Heal, Rage and Shield each show a separate quantity.
            bonus.healthQuantity = Ui.Label(bonus.HealthButton.transform, "Count");
            bonus.powerQuantity = Ui.Label(bonus.PowerButton.transform, "Count");
            bonus.shieldQuantity = Ui.Label(bonus.ShieldButton.transform, "Count");
        }

        /// <summary>
        /// Avatar objects are created with an Image and an AspectRatioFitter, and AvatarScript gets
        /// avatar_default as its fallback sprite.
        /// </summary>
        static AvatarScript Avatar(Transform canvas, string name)
        {
            GameObject go = Ui.Node(name, canvas, typeof(Image), typeof(AspectRatioFitter));
            AvatarScript avatar = go.AddComponent<AvatarScript>();
            avatar.defaultSprite = Ui.Blank("avatar_default");
            return avatar;
        }

        /// <summary>
        /// Resume closes this panel through its own ClosePanel, while Menu calls LoadScene on
        /// MyGame with "Levels", so leaving from pause goes to the level map, not the main menu.
        /// </summary>
        static PopupPanel Pause(Transform canvas, MyGame game)
        {
            PopupPanel panel = Ui.Popup(canvas, "Pause");
            Ui.Label(panel.transform, "Title", "Pause");
            Ui.Btn(panel.transform, "Resume", panel, "ClosePanel");
            Ui.Btn(panel.transform, "Menu", game, "LoadScene", "Levels");
            return panel;
        }

        /// <summary>
        /// MyFinish lives on the finish panel and is given every label, reward row, star and button
        /// it uses; the panel, not MyFinish, is returned so MyGame holds a PopupPanel.
        /// </summary>
        static PopupPanel Finish(Transform canvas)
        {
            PopupPanel panel = Ui.Popup(canvas, "Finish");
            MyFinish finish = panel.gameObject.AddComponent<MyFinish>();
            Transform t = panel.transform;
            finish.LevelCompleteText = Ui.Label(t, "Result");
            finish.LevelCompleteText.gameObject.AddComponent<Localize>();
            // Builds one reward row named after the reward, with an Icon whose sprite is the
            // lowercased name ("Experience" gives "experience") and a Value label, and returns the
            // label.
            Func<string, Text> reward = name =>
            {
                GameObject row = Ui.Node(name, t);
                Ui.Picture(row.transform, "Icon", Ui.Blank(name.ToLowerInvariant()));
                return Ui.Label(row.transform, "Value");
            };
            finish.goldRewardText = reward("Gold");
            // The reward object is the label's parent, which is the whole row, so hiding it hides
            // the icon and the value together.
            finish.goldRewardObject = finish.goldRewardText.transform.parent.gameObject;
            finish.crystalRewardText = reward("Crystal");
            finish.crystalRewardObject = finish.crystalRewardText.transform.parent.gameObject;
            finish.expierenceRewardText = reward("Experience");
            finish.expierenceRewardObject = finish.expierenceRewardText.transform.parent.gameObject;

            // Exactly three stars are built, Star1 to Star3, stored at index i so stars[0] is
            // Star1; each starts on star_off and is given star_off and star_on under the names
            // InactiveStar and ActiveStar.
            finish.finishStars = Ui.Node("Stars", t).AddComponent<FinishStarCup>();
            finish.finishStars.stars = new FinishStar[3];
            for (int i = 0; i < 3; i++)
            {
                FinishStar star = Ui.Picture(finish.finishStars.transform, "Star" + (i + 1), Ui.Blank("star_off")).gameObject.AddComponent<FinishStar>();
                Ui.Set(star, "InactiveStar", Ui.Blank("star_off"));
                Ui.Set(star, "ActiveStar", Ui.Blank("star_on"));
                finish.finishStars.stars[i] = star;
            }
            // Restart and LoseRestart both call MyFinish.Restart; the Revive button gets no
            // handler here, only a Price label child that MyFinish holds as resurrectPriceText.
            finish.RestartButton = Ui.Btn(t, "Restart", finish, "Restart");
            finish.LoseRestartButton = Ui.Btn(t, "LoseRestart", finish, "Restart");
            finish.ResumeButton = Ui.Btn(t, "Next", finish, "Resume");
            finish.ResurrectButton = Ui.Btn(t, "Revive");
            finish.resurrectPriceText = Ui.Label(finish.ResurrectButton.transform, "Price");
            Ui.Btn(t, "Menu", finish, "MenuClick");
            return panel;
        }

        /// <summary>
        /// Returns the LevelUpPopup component rather than the panel, with six stat views and labels
        /// for the level and crystals; Ok closes the panel.
        /// </summary>
        static LevelUpPopup LevelUp(Transform canvas)
        {
            PopupPanel panel = Ui.Popup(canvas, "LevelUp");
            LevelUpPopup popup = panel.gameObject.AddComponent<LevelUpPopup>();
            popup.attackView = Ui.StatView(panel.transform, "Attack");
            popup.defenceView = Ui.StatView(panel.transform, "Defence");
            popup.rageView = Ui.StatView(panel.transform, "Rage");
            popup.healthView = Ui.StatView(panel.transform, "Health");
            popup.speedView = Ui.StatView(panel.transform, "Speed");
            popup.blockView = Ui.StatView(panel.transform, "Block");
            popup.levelText = Ui.Label(panel.transform, "Level");
            popup.crystalsText = Ui.Label(panel.transform, "Crystals");
            Ui.Btn(panel.transform, "Ok", panel, "ClosePanel");
            return popup;
        }

        /// <summary>
        /// A fighter: every part a direct child of the root (the fighter's layer reaches only those),
        /// joined head to body to limbs; hands and shins deal damage, the rest catches it.
        /// </summary>
        static GameObject Ragdoll(string name, bool sumo)
        {
            GameObject root = Ui.Thing(name, null, Vector3.zero);
            RagdollController ragdoll = root.AddComponent<RagdollController>();
            // The root carries only a trigger circle of radius 1; every solid collider belongs to
            // a part.
            CircleCollider2D area = root.AddComponent<CircleCollider2D>();
            area.radius = 1f;
            area.isTrigger = true;
            // Only the width differs between sumo and regular: a body 1 wide versus 0.5, which
            // also pushes the arms and hands outward.
            float width = sumo ? 1f : 0.5f;

            // Parts are built in joint order because Part reads the connected part's Rigidbody2D:
            // head, then body joined to the head, then arms and legs joined to the body, then
            // hands and shins joined to their arm or leg. The head alone has no joint and carries
            // the move and AI controllers.
            ragdoll.Head = Part(root, "Head", new Vector3(0, 1.2f, 0), null, Vector2.zero);
            CircleCollider2D head = ragdoll.Head.AddComponent<CircleCollider2D>();
            head.radius = 0.35f;
            ragdoll.Head.AddComponent<RagdollMoveController>();
            ragdoll.Head.AddComponent<AIRagdollController>();
            ragdoll.Head.AddComponent<DamageCatcher>();

            ragdoll.Body = Part(root, "Body", new Vector3(0, 0.4f, 0), ragdoll.Head, Vector2.zero);
            ragdoll.Body.AddComponent<BoxCollider2D>().size = new Vector2(width, 1f);
            ragdoll.Body.AddComponent<DamageCatcher>();

            // Shoulder offset is half the body width plus 0.25: regular 0.5/2 + 0.25 = 0.5, sumo
            // 1/2 + 0.25 = 0.75, so the hands, 0.4 further out, sit at ±0.9 or ±1.15.
            float shoulder = width / 2 + 0.25f;
            // Arm anchors are ±0.25 along x, the end of a 0.5-wide arm that faces the body, so
            // each arm pivots at the shoulder; legs use (0, 0.25), the top of a 0.5-tall leg.
            ragdoll.LeftArm = Part(root, "LeftArm", new Vector3(-shoulder, 0.7f, 0), ragdoll.Body, new Vector2(0.25f, 0));
            ragdoll.LeftArm.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.2f);
            ragdoll.RightArm = Part(root, "RightArm", new Vector3(shoulder, 0.7f, 0), ragdoll.Body, new Vector2(-0.25f, 0));
            ragdoll.RightArm.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.2f);
            ragdoll.LeftHand = Part(root, "LeftHand", new Vector3(-shoulder - 0.4f, 0.7f, 0), ragdoll.LeftArm, Vector2.zero);
            ragdoll.LeftHand.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            ragdoll.LeftHand.AddComponent<DamageDealer>();
            ragdoll.RightHand = Part(root, "RightHand", new Vector3(shoulder + 0.4f, 0.7f, 0), ragdoll.RightArm, Vector2.zero);
            ragdoll.RightHand.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            ragdoll.RightHand.AddComponent<DamageDealer>();

            ragdoll.LeftLeg = Part(root, "LeftLeg", new Vector3(-0.15f, -0.35f, 0), ragdoll.Body, new Vector2(0, 0.25f));
            ragdoll.LeftLeg.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.5f);
            ragdoll.RightLeg = Part(root, "RightLeg", new Vector3(0.15f, -0.35f, 0), ragdoll.Body, new Vector2(0, 0.25f));
            ragdoll.RightLeg.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.5f);
            ragdoll.LeftShin = Part(root, "LeftShin", new Vector3(-0.15f, -0.85f, 0), ragdoll.LeftLeg, Vector2.zero);
            ragdoll.LeftShin.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.5f);
            ragdoll.LeftShin.AddComponent<DamageDealer>();
            ragdoll.RightShin = Part(root, "RightShin", new Vector3(0.15f, -0.85f, 0), ragdoll.RightLeg, Vector2.zero);
            ragdoll.RightShin.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.5f);
            ragdoll.RightShin.AddComponent<DamageDealer>();

            // Only the four joints that meet the body get limits of −30 to 30 degrees; hand and
            // shin joints stay unlimited. Hinge reads the joint Part created, so it works only on
            // limbs built with a connected part.
            ragdoll.leftHandJoint = Hinge(ragdoll.LeftArm);
            ragdoll.rightHandJoint = Hinge(ragdoll.RightArm);
            ragdoll.leftLegJoint = Hinge(ragdoll.LeftLeg);
            ragdoll.rightLegJoint = Hinge(ragdoll.RightLeg);

            // Six stripe renderers cover head, body, both hands and both shins; the leg stripes
            // sit on the shins, not the upper legs.
            ragdoll.headStripe = Stripe(ragdoll.Head, "Stripe");
            ragdoll.bodyStripe = Stripe(ragdoll.Body, "Stripe");
            ragdoll.leftHandStripe = Stripe(ragdoll.LeftHand, "Stripe");
            ragdoll.rightHandStripe = Stripe(ragdoll.RightHand, "Stripe");
            ragdoll.leftLegStripe = Stripe(ragdoll.LeftShin, "Stripe");
            ragdoll.rightLegStripe = Stripe(ragdoll.RightShin, "Stripe");
            // Rage overlays sit on body and head and the shield overlay on the body only, each a
            // child separate from the tier stripe, so the body ends up with Stripe, Rage and
            // Shield children.
            ragdoll.sr_power = new[] { Stripe(ragdoll.Body, "Rage"), Stripe(ragdoll.Head, "Rage") };
            ragdoll.sr_shield = new[] { Stripe(ragdoll.Body, "Shield") };
            // The finished root is made a prefab before it is returned and stored on
            // FightersController.
            Engine.MakePrefab(root);
            return root;
        }

        /// <summary>
        /// Each part gets a sprite named stickman_ plus its lowercased name ("LeftShin" gives
        /// "stickman_leftshin"), its own Rigidbody2D, RagdollPart and fillerScript; a HingeJoint2D
        /// is added only when connectedTo is given, anchored at anchor in the part's local space.
        /// </summary>
        static GameObject Part(GameObject root, string name, Vector3 position, GameObject connectedTo, Vector2 anchor)
        {
            GameObject part = Ui.Thing(name, root.transform, position);
            part.AddComponent<SpriteRenderer>().sprite = Ui.Blank("stickman_" + name.ToLowerInvariant());
            part.AddComponent<Rigidbody2D>();
            part.AddComponent<RagdollPart>();
            part.AddComponent<fillerScript>();
            if (connectedTo != null)
            {
                HingeJoint2D joint = part.AddComponent<HingeJoint2D>();
                joint.connectedBody = connectedTo.GetComponent<Rigidbody2D>();
                joint.anchor = anchor;
            }
            return part;
        }

        /// <summary>A limb's hinge at the body: kept within its limits until a spin turns its motor on.</summary>
        static HingeJoint2D Hinge(GameObject limb)
        {
            HingeJoint2D joint = limb.GetComponent<HingeJoint2D>();
            joint.useLimits = true;
            joint.limits = new JointAngleLimits2D { min = -30, max = 30 };
            return joint;
        }

        static SpriteRenderer Stripe(GameObject part, string name)
        {
            // The stripe is a SpriteRenderer on a child at the part's origin, with no sprite
            // assigned here.
            return Ui.Thing(name, part.transform, Vector3.zero).AddComponent<SpriteRenderer>();
        }
    }
}
