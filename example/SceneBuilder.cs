/*
 * Builds the whole scene in code before play starts. It reads the button table and text from the
 * Data folder next to the program, registers prefabs and a few live objects with EngineHost, and
 * wakes them all at the end. Enemies are made through shared helpers: Body lays out collider,
 * collision actions and optional Rigidbody, and the Gunner, Motor, Launcher, Sprinkler and Flyer
 * helpers add behaviours on top and fill their public fields, some by name through reflection.
 * FieldObjects returns the slot table that the field generator builds the stage from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part of loading the scene: builds the scene objects and the prefabs in code,
/// with blank placeholders for art and sound, and the game's data from Data/.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Layer numbers double as bit positions in the particle masks below, so 1 &lt;&lt; ShipLayer
    /// is 256 and 1 &lt;&lt; EnemyLayer is 512.
    /// </summary>
    public const int ShipLayer = 8;
    public const int EnemyLayer = 9;

    /// <summary>
    /// Set at the start of Build; Text reads from it, so no Text call may run before that line.
    /// </summary>
    private static string itsDataFolder;

    /// <summary>
    /// Builds and wakes a new scene.
    /// </summary>
    public static void Build(bool isEditor = false)
    {
        // The reset comes before anything is registered with EngineHost.
        EngineHost.Reset();
        EngineHost.editor = isEditor;
        itsDataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
        // The button table is loaded before any object exists; Input throws for a button name that
        // Data/Input.txt doesn't set up.
        EngineHost.LoadInput(Text("Input").text);

        // Audio gives its copies a 0.6 s clip, and AudioSource plays on wake by default, so each
        // explosion sounds for 0.6 s.
        var aExplosion = Prefab("Explosion");
        aExplosion.AddComponent<ExplosionAction>().itsSize = 0.5F;
        Audio(aExplosion, "ExplosionSound", 0.6F);

        var aSoundEffect = Prefab("DeploySound");
        aSoundEffect.AddComponent<EffectCleaner>();
        Audio(aSoundEffect, "DeploySound", 0.4F);

        // The ship is type 1 with a Rigidbody, and is a prefab rather than a live object.
        var aShip = Body("IronCicada", ShipLayer, 1, new Vector3(0.8F, 0.5F, 1), true);
        aShip.AddComponent<IronCicadaMotor>().itsSpeed = 6;
        aShip.AddComponent<IronCicadaGunner>().itsInterval = 0.1F;
        var aShipAction = aShip.AddComponent<IronCicadaAction>();
        aShipAction.itsMaxLife = 20;
        aShipAction.itsExplosion = aExplosion;
        aShip.AddComponent<SoundEffectCaster>().itsSoundEffect = aSoundEffect;
        // TriShot's mask, 1 << 9 | 1 = 513, also takes in layer 0; GhostShot's, 512, holds the
        // enemy layer only.
        foreach (var (aName, aLayers) in new[] { ("TriShot", 1 << EnemyLayer | 1), ("GhostShot", 1 << EnemyLayer) })
        {
            var aShot = Child(aShip, aName);
            aShot.AddComponent<ParticleEmitter>().collidesWith = aLayers;
            aShot.AddComponent<CollisionActionP>();
        }

        var aMonitor = Prefab("GameMonitor");
        // The loop fills whatever length PerformanceMonitor gives this array, naming the pictures
        // Orb0, Orb1 and so on; ScreenManager finds the monitor's copy by the name
        // GameMonitor(Clone), so renaming the prefab breaks that lookup.
        var aOrbs = aMonitor.AddComponent<PerformanceMonitor>().itsOrbPicture;
        for (var aId = 0; aId < aOrbs.Length; ++aId) aOrbs[aId] = Picture("Orb" + aId);

        // A live object, not a prefab; the Player tag is how IronCicadaAction.Start finds the
        // ScoreManager added here.
        var aPlayer = new GameObject("Player") { tag = "Player" };
        var aController = aPlayer.AddComponent<GamePlayerController>();
        aController.itsIronCicada = aShip;
        aController.itsGuidePicture = Picture("GuidePicture");
        aPlayer.AddComponent<ScoreManager>();
        var aMenu = aPlayer.AddComponent<MenuManager>();
        aMenu.itsScenary = new[] { Text("Stage0"), Text("Stage1") };
        aMenu.itsGameMonitor = aMonitor;
        aMenu.itsVersionText = Text("Version");
        aMenu.itsTitlePicture = Picture("TitlePicture");
        aMenu.itsMenuGuidePicture = Picture("MenuGuidePicture");
        var aHelp = aPlayer.AddComponent<HelpManager>();
        aHelp.itsHelpText = new[] { Text("Help1"), Text("Help2") };
        aHelp.itsHelpGuidePicture = Picture("HelpGuidePicture");
        aHelp.itsPosterPicture = Picture("PosterPicture");
        var aSetting = aPlayer.AddComponent<SettingManager>();
        aSetting.itsVolumeBasePicture = Picture("VolumeBasePicture");
        aSetting.itsVolumePointerPicture = Picture("VolumePointerPicture");
        // Looping keeps isPlaying true whatever the clip's 1 s length.
        var aLoop = Audio(aPlayer, "LoopSound", 1);
        aLoop.loop = true;
        // LoopAudio starts it when the dial turns.
        aLoop.playOnAwake = false;
        aPlayer.AddComponent<LoopAudio>();
        aPlayer.AddComponent<ScreenManager>();
        var aMask = Child(aPlayer, "MaskPlane");
        aMask.AddComponent<Renderer>();
        aMask.AddComponent<MaskPlaneController>();

        // Camera.main looks up the MainCamera tag, and IronCicadaMotor.Start gets the
        // ObjectFollower from it, so both tag and component are needed; the follower moves only x
        // and y, so z stays -10.
        var aCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        aCamera.transform.position = new Vector3(0, 0, -10);
        aCamera.AddComponent<Camera>();
        aCamera.AddComponent<ObjectFollower>();

        var aBlock = Block("Block");
        var aOutside = Prefab("Outside");
        aOutside.AddComponent<Renderer>();
        var aBorder = new GameObject("FieldBorder").AddComponent<FieldBorderGenerator>();
        aBorder.itsBlock = aBlock;
        aBorder.itsOutside = aOutside;

        var aObjects = new GameObject("FieldObjects").AddComponent<FieldObjectsGenerator>();
        aObjects.itsBarrierBlock = Block("BarrierBlock");
        aObjects.itsFieldObject = FieldObjects(aExplosion);

        var aMisc = new GameObject("FieldMisc");
        var aBullets = Child(aMisc, "BulletEmitter");
        // Enemy bullets use mask 1 << 8 | 1 = 257: the ship's layer and layer 0.
        aBullets.AddComponent<ParticleEmitter>().collidesWith = 1 << ShipLayer | 1;
        aBullets.AddComponent<BulletManager>();
        aBullets.AddComponent<CollisionActionP>();
        var aExplosions = Child(aMisc, "ExplosionEmitter");
        aExplosions.AddComponent<ParticleEmitter>();
        aExplosions.AddComponent<ExplosionManager>();

        EngineHost.Wake();
    }

    /// <summary>
    /// The 52 slots that FieldObjectsGenerator.GetPrefab reads: A-H on the floor and their
    /// lower-case twins on the ceiling, I-P, and the boss as W-Z.
    /// </summary>
    private static GameObject[] FieldObjects(GameObject theExplosion)
    {
        // Slots with no prefab stay null: the odd indexes from 17 to 31, and 32 to 43.
        var aSlots = new GameObject[52];
        Func<string, bool, GameObject>[] aTwins =
        {
            (n, r) => Gunner<ArreyCannonGunner, ArreyCannonAction>(n, r, 3, theExplosion),
            (n, r) => Gunner<TriCannonGunner, TriCannonAction>(n, r, 2, theExplosion),
            (n, r) => Gunner<MiniCannonGunner, MiniCannonAction>(n, r, 2, theExplosion),
            (n, r) => Gunner<MultiCannonGunner, MultiCannonAction>(n, r, 3, theExplosion),
            (n, r) => Gunner<HotPlateGunner, HotPlateAction>(n, r, 0, theExplosion, true),
            (n, r) => Gunner<CounterBlockGunner, CounterBlockAction>(n, r, 1, theExplosion),
            (n, r) => Launcher(n, r, theExplosion),
            (n, r) => Sprinkler(n, r, theExplosion),
        };
        string[] aTwinNames = { "ArreyCannon", "TriCannon", "MiniCannon", "MultiCannon", "HotPlate", "CounterBlock", "Launcher", "Sprinkler" };
        // Each twin takes the even slot upright and the next odd slot turned 180 degrees;
        // MiniCannon, aId 2, fills slot 4 on the floor and slot 5 on the ceiling.
        for (var aId = 0; aId < 8; ++aId)
        {
            aSlots[aId * 2] = aTwins[aId](aTwinNames[aId], false);
            aSlots[aId * 2 + 1] = aTwins[aId](aTwinNames[aId], true);
        }
        // These eight are floor-only and take even slots 16 to 30.
        aSlots[16] = Gunner<BackCannonGunner, BackCannonAction>("BackCannon", false, 2, theExplosion);
        aSlots[18] = Gunner<DipoleHeadGunner, DipoleHeadAction>("DipoleHead", false, 1, theExplosion);
        aSlots[20] = Gunner<FatCannonGunner, FatCannonAction>("FatCannon", false, 2, theExplosion);
        aSlots[22] = Motor<FloatCannonGunner, FloatCannonMotor>("FloatCannon", theExplosion);
        aSlots[24] = Motor<FlyingDwarfGunner, FlyingDwarfMotor>("FlyingDwarf", theExplosion);
        aSlots[26] = Motor<PeekabooGunner, PeekabooMotor>("Peekaboo", theExplosion);
        aSlots[28] = Gunner<SniperGunner, SniperAction>("Sniper", false, 2, theExplosion);
        aSlots[30] = Gunner<StreamerGunner, StreamerAction>("Streamer", false, 3, theExplosion);

        // The shell isn't put in a slot; each kernel reaches it through itsShell.
        var aShell = Body("BossShell", EnemyLayer, 2, new Vector3(3, 3, 1), true);
        aShell.AddComponent<BossShellGunner>().itsInterval = new[] { 1.5F, 2, 2.5F };
        var aShellMotor = aShell.AddComponent<BossShellMotor>();
        aShellMotor.itsMaxLife = 30;
        aShellMotor.itsExplosion = theExplosion;
        for (var aId = 0; aId < 2; ++aId)
        {
            // aId 0 builds the upright kernel, shield, covering and sidekick in slots 44, 46, 48
            // and 50; aId 1 builds the turned ones in 45, 47, 49 and 51.
            var aRotation = Quaternion.Euler(0, 0, aId * 180);
            var aKernel = Body("BossKernelPrefab", EnemyLayer, 2, Vector3.one, false, aRotation);
            var aKernelAction = aKernel.AddComponent<BossKernelAction>();
            aKernelAction.itsMaxLife = 20;
            aKernelAction.itsShell = aShell;
            aKernelAction.itsExplosion = theExplosion;
            Child(aKernel, "FacePlane1").AddComponent<Renderer>();
            // Only the first face is shown at the start; the second starts hidden.
            Child(aKernel, "FacePlane2").AddComponent<Renderer>().enabled = false;
            aSlots[44 + aId] = aKernel;
            var aShield = Body("BossShield", EnemyLayer, 2, Vector3.one, false, aRotation);
            aShield.AddComponent<BossShieldAction>().itsExplosion = theExplosion;
            aSlots[46 + aId] = aShield;
            aSlots[48 + aId] = Gunner<BossCoveringGunner, BossCoveringAction>("BossCovering", aId == 1, 1.5F, theExplosion);
            aSlots[50 + aId] = Gunner<BossSidekickGunner, BossSidekickAction>("BossSidekick", aId == 1, 2, theExplosion);
        }
        return aSlots;
    }

    /// <summary>
    /// An enemy body: a box Collider, CollisionActionA of theType and CollisionActionB, and a
    /// Rigidbody where a Motor drives it.
    /// </summary>
    private static GameObject Body(string theName, int theLayer, int theType, Vector3 theSize, bool hasRigidbody, Quaternion? theRotation = null)
    {
        // The stub Collider ignores rotation, so a part turned 180 degrees keeps the same box.
        var aObject = Prefab(theName);
        aObject.layer = theLayer;
        aObject.transform.rotation = theRotation ?? Quaternion.identity;
        aObject.AddComponent<Collider>().size = theSize;
        aObject.AddComponent<CollisionActionA>().itsType = theType;
        aObject.AddComponent<CollisionActionB>();
        if (hasRigidbody) aObject.AddComponent<Rigidbody>();
        return aObject;
    }

    private static GameObject Gunner<TGunner, TAction>(string theName, bool isCeiling, float theInterval, GameObject theExplosion, bool isHot = false)
        where TGunner : MonoBehaviour, new() where TAction : MonoBehaviour, new()
    {
        // isCeiling turns the part about z by 180 degrees; the collider box is not changed by
        // this.
        var aObject = Body(theName, EnemyLayer, 2, Vector3.one, false, Quaternion.Euler(0, 0, isCeiling ? 180 : 0));
        var aGunner = aObject.AddComponent<TGunner>();
        // HotPlate keeps its own rate and has no interval.
        aGunner.GetType().GetField("itsInterval")?.SetValue(aGunner, theInterval);
        Life(aObject.AddComponent<TAction>(), theExplosion);
        if (isHot) aObject.AddComponent<CollisionActionX>();
        return aObject;
    }

    private static GameObject Motor<TGunner, TMotor>(string theName, GameObject theExplosion)
        where TGunner : MonoBehaviour, new() where TMotor : MonoBehaviour, new()
    {
        var aObject = Body(theName, EnemyLayer, 2, Vector3.one, true);
        aObject.GetComponent<Collider>().size = new Vector3(0.8F, 0.8F, 1);
        var aGunner = aObject.AddComponent<TGunner>();
        // Unlike in Gunner, the lookup here has no null check, so a TGunner without a public
        // itsInterval field throws; the value is boxed as float, so the field must be float.
        aGunner.GetType().GetField("itsInterval").SetValue(aGunner, 2.0F);
        Life(aObject.AddComponent<TMotor>(), theExplosion);
        return aObject;
    }

    /// <summary>
    /// Every Action and Motor that takes hits has itsMaxLife and itsExplosion.
    /// </summary>
    private static void Life(MonoBehaviour theAction, GameObject theExplosion)
    {
        // GetField with no flags finds public fields only, so both fields must be public, with
        // itsMaxLife an int, or the lookup or SetValue throws. Every caller gets 5 hits of life.
        theAction.GetType().GetField("itsMaxLife").SetValue(theAction, 5);
        theAction.GetType().GetField("itsExplosion").SetValue(theAction, theExplosion);
    }

    private static GameObject Launcher(string theName, bool isCeiling, GameObject theExplosion)
    {
        var aObject = Body(theName, EnemyLayer, 2, Vector3.one, false, Quaternion.Euler(0, 0, isCeiling ? 180 : 0));
        var aLauncher = aObject.AddComponent<LauncherAction>();
        // Mayfly0 and Mayfly1 are plain bodies with no behaviour; only Mayfly3 moves, through
        // Flyer.
        aLauncher.itsMayfly0 = Body("Mayfly0", EnemyLayer, 2, new Vector3(0.5F, 0.25F, 1), false);
        aLauncher.itsMayfly1 = Body("Mayfly1", EnemyLayer, 2, new Vector3(0.5F, 0.25F, 1), false);
        Child(aLauncher.itsMayfly1, "FacePlaneHub").AddComponent<Renderer>();
        aLauncher.itsMayfly3 = Flyer<MayflyMotor>("Mayfly3", theExplosion);
        aLauncher.itsInterval = 4;
        Life(aLauncher, theExplosion);
        return aObject;
    }

    private static GameObject Sprinkler(string theName, bool isCeiling, GameObject theExplosion)
    {
        var aObject = Body(theName, EnemyLayer, 2, Vector3.one, false, Quaternion.Euler(0, 0, isCeiling ? 180 : 0));
        var aSprinkler = aObject.AddComponent<SprinklerAction>();
        aSprinkler.itsPlankton = Flyer<PlanktonMotor>("Plankton", theExplosion);
        aSprinkler.itsInterval = 0.5F;
        Life(aSprinkler, theExplosion);
        return aObject;
    }

    /// <summary>
    /// Small moving bodies with a Rigidbody and speed 3; unlike Life, this sets no itsMaxLife.
    /// </summary>
    private static GameObject Flyer<TMotor>(string theName, GameObject theExplosion) where TMotor : MonoBehaviour, new()
    {
        var aObject = Body(theName, EnemyLayer, 2, new Vector3(0.5F, 0.25F, 1), true);
        var aMotor = aObject.AddComponent<TMotor>();
        aMotor.GetType().GetField("itsSpeed").SetValue(aMotor, 3.0F);
        aMotor.GetType().GetField("itsExplosion").SetValue(aMotor, theExplosion);
        return aObject;
    }

    /// <summary>
    /// A block: type 3, with a CollisionActionB so that its hits go nowhere.
    /// </summary>
    private static GameObject Block(string theName)
    {
        // No layer or Rigidbody is set; the shared box size is the Collider default.
        var aObject = Prefab(theName);
        aObject.AddComponent<Collider>();
        aObject.AddComponent<CollisionActionA>().itsType = 3;
        aObject.AddComponent<CollisionActionB>();
        return aObject;
    }

    private static GameObject Prefab(string theName)
    {
        var aObject = new GameObject(theName);
        EngineHost.Prefab(aObject);
        return aObject;
    }

    private static GameObject Child(GameObject theParent, string theName)
    {
        var aChild = new GameObject(theName);
        aChild.transform.parent = theParent.transform;
        aChild.transform.localPosition = Vector3.zero;
        // A child of a live parent is left out; one under a prefab is registered as a prefab
        // itself.
        if (!EngineHost.Objects.Contains(theParent)) EngineHost.Prefab(aChild);
        return aChild;
    }

    private static AudioSource Audio(GameObject theObject, string theName, float theLength)
    {
        var aAudio = theObject.AddComponent<AudioSource>();
        // The sample count is theLength times the frequency, so the clip length comes back as
        // theLength seconds; 0.6 gives 26460 samples and 0.6 s. The int cast truncates any
        // fraction of a sample.
        aAudio.clip = AudioClip.Create(theName, (int)(theLength * 44100), 1, 44100, false);
        return aAudio;
    }

    /// <summary>
    /// Only the name matters: GUI.DrawTexture shows a texture as its name in brackets.
    /// </summary>
    private static Texture2D Picture(string theName) => new Texture2D(1, 1) { name = theName };

    /// <summary>
    /// Reads Data/NAME.txt whole; File.ReadAllText throws when the file is missing, which stops
    /// Build.
    /// </summary>
    private static TextAsset Text(string theName) => new TextAsset(File.ReadAllText(Path.Combine(itsDataFolder, theName + ".txt")));
}
