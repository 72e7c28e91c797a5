using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one level, laid out as the engine would load its scene: every script of the game on the
/// objects it looks for, with the inspector fields a designer would set. Positions are in world
/// space, and the floor's top is y = 0.
/// </summary>
public static class Level
{
    public static void Build()
    {
        Engine.NewScene();
        LayerMask.names[8] = "Ground";
        LayerMask.names[9] = "SavePoint";
        LayerMask.names[10] = "noRay";
        int ground = LayerMask.NameToLayer("Ground");

        GameObject player = Make("Player", 0, 0.75f);
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.gravityScale = 3;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.5f);
        CircleCollider2D upperBody = player.AddComponent<CircleCollider2D>();
        upperBody.radius = 0.4f;
        upperBody.offset = new Vector2(0, 0.35f);
        player.AddComponent<Animator>();
        Player script = player.AddComponent<Player>();
        script.speedX = 6;
        script.jumpInitSpeed = 12;
        script.doubleJumpInitSpeed = 10;
        script.dashSpeed = 15;
        script.dashTotalTime = 0.2f;
        Set(script, "groundPoints", new[] { Make("GroundPointL", -0.3f, 0, player.transform).transform, Make("GroundPointR", 0.3f, 0, player.transform).transform });
        Set(script, "GroundLayer", new[] { (LayerMask)LayerMask.GetMask("Ground") });
        Set(script, "center", Make("Center", 0, 0.75f, player.transform).transform);
        Set(script, "isSavePoint", (LayerMask)LayerMask.GetMask("SavePoint"));

        GameObject canvas = Make("Canvas", 0, 0);
        canvas.AddComponent<CoinUI>();
        Make("Coin", 0, 0, canvas.transform).AddComponent<Text>();
        CharacterEnergy energy = canvas.AddComponent<CharacterEnergy>();
        energy.EnergyBar = Make("EnergyBar", 0, 0, canvas.transform).AddComponent<Slider>();
        energy.Percentage = Make("Energy", 0, 0, canvas.transform).AddComponent<Text>();

        Solid("Floor", 45, -0.5f, 110, 1, ground);

        Solid("Coin1", 3, 0.75f, 0.6f, 0.6f, trigger: true).AddComponent<Coin>();
        Solid("Coin2", 4.5f, 0.75f, 0.6f, 0.6f, trigger: true).AddComponent<Coin>();

        Solid("SavePoint", 7, 1, 1, 2, LayerMask.NameToLayer("SavePoint"), true);

        GameObject packs = Make("EnergyPacks", 10, 0);
        GameObject packPrefab = Solid("EnergyPack", 0, 0, 0.6f, 0.6f, trigger: true);
        packPrefab.AddComponent<EnergyEvent>();
        packPrefab.SetActive(false);
        Object.Instantiate(packPrefab, new Vector3(10, 2.6f, 0), Quaternion.identity, packs.transform).name = "EnergyPack0";
        Solid("EnergyExpansion", 12.5f, 0.75f, 0.6f, 0.6f, trigger: true).AddComponent<EnergyExpansion>();

        JumpPlatform pad = Solid("JumpPad", 15.5f, -0.25f, 2, 0.5f, ground).AddComponent<JumpPlatform>();
        pad.Force = 15;
        pad.Force_direction = new Vector2(0, 1);

        Solid("DoorSwitch", 19, 1, 1, 2, trigger: true).AddComponent<DoorSwitch>().theDoor = Solid("Door", 21, 5, 0.5f, 10);

        GameObject item = Solid("DropItem", 22, 5, 1, 1, ground);
        item.AddComponent<ItemDrop>().DropSpeed = new Vector2(0, -2);
        Solid("DropButton", 24.5f, -0.25f, 1.5f, 0.5f, ground).AddComponent<DropButton>().DropItem = item;

        Solid("CrumblingPlatform", 28.5f, 1.9f, 3, 0.3f, ground).AddComponent<BrokenEvent>().DelayTime = 1;

        GameObject lift = Solid("Elevator", 33, -0.25f, 2, 0.5f, ground);
        lift.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        elevator liftScript = lift.AddComponent<elevator>();
        // The markers stand where the platform stops; their shapes lie just past its ends, touching
        // it there, so that it stops on them and starts from "from" at once.
        GameObject from = Solid("from", 33, -0.25f, 2, 0.4f, trigger: true);
        from.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.445f);
        GameObject to = Solid("to", 33, 4, 2, 0.4f, trigger: true);
        to.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.42f);
        Set(liftScript, "from", from);
        Set(liftScript, "to", to);

        GameObject block = Falling("FallenBlock", 38);
        block.AddComponent<FallenBlock>().detectArea = Solid("FallDetect", 38, 1, 3, 2, trigger: true);
        block.AddComponent<BlockBot>();

        GameObject breakBlock = Falling("BreakBlock", 43);
        breakBlock.AddComponent<FallenBreakBlock>().detectArea = Solid("BreakDetect", 43, 1, 3, 2, trigger: true);
        BreakBlockBot bot = breakBlock.AddComponent<BreakBlockBot>();
        bot.theBlock = breakBlock;
        bot.fallEnd = Solid("FallEnd", 43, -0.25f, 3, 0.5f, ground);
        Make("BlockRespawn", 43, 6).AddComponent<Respawn>().theBlock = breakBlock;

        Solid("Spikes", 47.5f, 0.2f, 1, 0.4f).AddComponent<DeadCollision>();

        GameObject bullet = Solid("Bullet", 0, 0, 0.3f, 0.3f);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BulletCollision>().DestroyDelay = 0.1f;
        bullet.SetActive(false);
        Aim turret = Make("Turret", 55, 3).AddComponent<Aim>();
        turret.Player = player;
        turret.bullet = bullet;
        turret.BulletSpeed = 12;
        turret.AttackRange = 6;
        turret.FireRate = 1;
        GameObject cannon = Make("Cannon", 60, 5);
        BulletInstantiate cannonScript = cannon.AddComponent<BulletInstantiate>();
        cannonScript.bullet = bullet.GetComponent<Rigidbody2D>();
        cannonScript.cannonLocation = cannon.transform;

        GameObject laser = Make("Laser", 66, 6);
        laser.AddComponent<LineRenderer>();
        Laser laserScript = laser.AddComponent<Laser>();
        laserScript.nextFire = 1;
        laserScript.Target = Make("LaserTarget", 66, -1).transform;
        Solid("Glass", 66, 3, 1.5f, 0.3f, LayerMask.NameToLayer("noRay"));

        GameObject saw = Solid("Saw", 72, 0.75f, 1, 1, parent: Make("Saws", 72, 0).transform);
        Rigidbody2D sawBody = saw.AddComponent<Rigidbody2D>();
        sawBody.gravityScale = 0;
        sawBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        SawMovement swing = saw.AddComponent<SawMovement>();
        swing.length = 2;
        swing.force_direction = 1;
        swing.Force = new Vector2(6, 0);
        saw.AddComponent<DeadCollision>();

        // The spear rises out of the floor between two trigger stops, its head a child of its own.
        GameObject spear = Solid("Spear", 80, -2, 0.4f, 2);
        spear.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Spear spearScript = spear.AddComponent<Spear>();
        spearScript.speed = new Vector2(0, 3);
        GameObject head = Solid("SpearHead", 80, -0.75f, 0.4f, 0.5f, parent: spear.transform);
        head.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        head.AddComponent<childSpear>();
        Solid("SpearTop", 80, 3, 1, 0.5f, trigger: true);
        Solid("SpearBottom", 80, -4.5f, 1, 0.4f, trigger: true);

        GameObject sprite = Make("Sprite", 86, 0.75f);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<sprite>();

        // Made last, so that it runs after the hazards in a frame and a hazard still touching the
        // held player does not kill it again as it comes back.
        Make("DeadEvent", 0, -5).AddComponent<DeadEvent>().EnergyPackPrefab = packPrefab;
    }

    /// <summary>
    /// Holds the keys for that many frames.
    /// </summary>
    public static void Play(int frames, params KeyCode[] keys)
    {
        Input.SetKeys(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Sets a field as the inspector does, private [SerializeField] ones too.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    private static GameObject Solid(string name, float x, float y, float width, float height, int layer = 0, bool trigger = false, Transform parent = null)
    {
        GameObject gameObject = Make(name, x, y, parent);
        gameObject.layer = layer;
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return gameObject;
    }

    private static GameObject Falling(string name, float x)
    {
        GameObject block = Solid(name, x, 4.5f, 1.5f, 1.5f);
        block.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        return block;
    }
}
