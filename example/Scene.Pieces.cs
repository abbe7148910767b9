// The level pieces' effects and interactables, placed as a level designer would: the level start's beam; boosters, an elevator, a loose crate,
// a dark zone, lethal goo, lamps, vents and springs in the pieces; the checkpoint's hologram, the portal at the end, the backgrounds
// and far towers in the environment, the global lights, the player's ragdoll and hair, the drone's core and shell.
using UnityEngine;

public static partial class MainScene
{
	/// <summary>
	/// This runs after BuildGame: it reads the GenerationTable, GamePlayer and the object named
	/// "GameCamera".
	/// </summary>
	static partial void BuildPieceExtras()
	{
		Transform g = Game.transform;
		PieceCollection pc = Game.GetComponentInChildren<GenerationTable>().mPieceCollection;
		Light sun = Add<Light>("Sun", g);
		sun.intensity = 0.8f;
		Add<LightResetter>("SunResetter", g).mLight = sun;
		// GameObject.Find only finds active objects, here the camera BuildPlayer made.
		Light gun = Add<Light>("GunLight", GameObject.Find("GameCamera").transform);
		Add<GlobalGunLight>("GlobalGunLight", g).mLight = gun;
		Add<ParticleTrial>("ParticleTrail", g).gameObject.AddComponent<ParticleEmitter>();
		Attatch glow = Add<Attatch>("PlayerGlow", g);
		glow.gameObject.AddComponent<Light>();
		glow.mOffset = Vector3.back * 2f;
		BuildRagdollParts();
		BuildDroneParts();

		// Passing true also searches inactive children. BuildPieces made exactly one hologram, so
		// [0] is it. Its model was its own transform and is now the new mesh.
		CheckpointHologram holo = pc.mCheckPoint.GetComponentsInChildren<CheckpointHologram>(true)[0];
		holo.mModel = Add<MeshRenderer>("HoloModel", holo.transform).transform;
		holo.mRenderers = new Renderer[] { holo.mModel.renderer };
		// The checkpoint was made an asset in BuildPieces. It is made one again now that it holds
		// the model, as every prefab edited below is.
		Engine.MakeAsset(pc.mCheckPoint.gameObject);

		BuildLevelStart(pc.mStart.transform);
		Engine.MakeAsset(pc.mStart.gameObject);

		BuildPortal(pc.mEnd.transform);
		Engine.MakeAsset(pc.mEnd.gameObject);

		// Each name must already be registered by Piece in Scene.Game.cs. Otherwise Load gives
		// null and .transform throws.
		BuildBooster(Prefab("Flat A"));
		BuildElevator(Prefab("Flat B"));
		BuildDecor(Prefab("Climb"));
		BuildDarkZone(Prefab("Drop"));
		BuildGoo(Prefab("Cave B"));
		BuildSprings(Prefab("Cave A"));
		// This list must name the six pieces edited above. "Gap", "Tower" and "Cave Turret" are
		// left as built.
		foreach (string name in new string[] { "Flat A", "Flat B", "Climb", "Drop", "Cave B", "Cave A" }) Engine.MakeAsset(Prefab(name).gameObject);

		BuildEnvironment(pc.mEnvironments[0]);
	}

	static Transform Prefab(string name) { return ((GameObject)Resources.Load(name)).transform; }

	static Transform Mark(string name, Transform parent, float x, float y)
	{
		Transform t = Go(name, parent).transform;
		t.localPosition = new Vector3(x, y, 0);
		return t;
	}

	static T At<T>(string name, Transform parent, float x, float y) where T : Component
	{
		T c = Add<T>(name, parent);
		// z is always 0, on the pieces' plane.
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	/// <summary>A trigger pad that throws up whatever enters it, and a loose crate beside it that lives only near its spot.</summary>
	static void BuildBooster(Transform piece)
	{
		Booster b = At<Booster>("Booster", piece, 3, 0.5f);
		b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		b.mForce = new Vector3(0, 900, 0);
		At<MeshRenderer>("BoostGlow", b.transform, 0, 0).gameObject.AddComponent<QualityDisabler>();
		Lifearea crate = At<Lifearea>("Crate", piece, 7, 0.5f);
		crate.gameObject.AddComponent<BoxCollider>();
		crate.gameObject.AddComponent<Rigidbody>();
		// This is 12 units from its spot.
		crate.mMaxDistance = 12f;
	}

	/// <summary>A lift between two marks that starts when the player stands on it and comes back down when he leaves; a vent's updraft.</summary>
	static void BuildElevator(Transform piece)
	{
		Elevator e = At<Elevator>("Elevator", piece, 9, 0);
		Box(e.gameObject, new Vector3(0, -0.25f, 0), new Vector3(2, 0.5f, 2)); // its top flush with the floor
		// The lift rises 6 units in 2 s (3 per second) and comes down in 1 s (6 per second).
		e.mPathPoints = new Transform[] { Mark("LiftBottom", piece, 9, 0), Mark("LiftTop", piece, 9, 6) };
		e.mTravelUpTime = 2f;
		e.mTravelDownTime = 1f;
		e.mStartDelay = 0.2f;
		e.mEndDelay = 0.5f;
		ParticleDirector vent = At<ParticleDirector>("Vent", piece, 2, 0);
		ParticleEmitter pe = vent.gameObject.AddComponent<ParticleEmitter>();
		// Emission is fixed at 10, with equal min and max.
		pe.minEmission = pe.maxEmission = 10f;
		vent.mTargetTransform = Mark("VentTarget", piece, 2, 4);
		vent.gameObject.AddComponent<Particler>();
		BoosterConstant draft = At<BoosterConstant>("Updraft", piece, 2, 2);
		draft.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		draft.mForce = Vector3.up * 20f; // twice gravity: lifts whoever stands in it
	}

	/// <summary>Decorations: a streamed texture on the wall, sparks, a flickering and pulsing lamp, a swaying vine, a spinning fan,
	/// a hovering sign between two marks and a ledge that crumbles away.</summary>
	static void BuildDecor(Transform piece)
	{
		TextureUnloader wall = At<TextureUnloader>("Wall", piece, 4, 2);
		wall.mMaterial = new Material();
		wall.mTextureName = "wall_climb";
		// The texture is registered under the very name wall.mTextureName holds, so keep the two
		// in step.
		Resources.AddForHost(wall.mTextureName, new Texture2D(1, 1));
		MyParticles sparks = At<MyParticles>("Sparks", piece, 4, 3);
		sparks.gameObject.AddComponent<ParticleEmitter>();
		sparks.mParticles = new ParticleAnimator[] { sparks.gameObject.AddComponent<ParticleAnimator>() };
		sparks.gameObject.AddComponent<QualityDisabler>();
		Flicker lamp = At<Flicker>("Lamp", piece, 2, 4);
		lamp.gameObject.AddComponent<MeshRenderer>();
		lamp.gameObject.AddComponent<Light>();
		lamp.mColors = new Color[] { Color.white, new Color(1f, 0.8f, 0.5f, 1f) };
		Pulsate pulse = lamp.gameObject.AddComponent<Pulsate>();
		pulse.mMin = 0.6f;
		// Pulse scale ranges from 0.6 to 1.4 around 1.
		pulse.mMax = 1.4f;
		pulse.mSpeed = 0.5f;
		Sway vine = At<Sway>("Vine", piece, 6, 5);
		vine.mSwayCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		// The vine at y 5 is clamped down to the mark half a unit below it.
		vine.gameObject.AddComponent<ClampRelative>().clamps = new Clamp[] { new Clamp { pos = Mark("VineFloor", piece, 6, 4.5f), mode = ClampRelative.ClampMode.DOWN } };
		At<Scaler>("Fan", piece, 1, 3);
		At<Stabilizer>("Beacon", piece, 7, 3);
		TransformLerp sign = At<TransformLerp>("HoloSign", piece, 5, 6);
		// SignLow sits at the sign's own spot. SignHigh is one unit higher.
		sign.mTargets = new Transform[] { Mark("SignHigh", piece, 5, 7), Mark("SignLow", piece, 5, 6) };
		sign.mTimeBetween = 0.5f;
		At<Shrinking>("CrumblingLedge", piece, 6, 2).gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 2); // crumbles a second after the piece comes in
	}

	/// <summary>A pocket of darkness that dims the piece's lamp as the player comes near its heart.</summary>
	static void BuildDarkZone(Transform piece)
	{
		DarkZone dz = At<DarkZone>("DarkZone", piece, 4, 1);
		SphereCollider reach = dz.gameObject.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 4f; // as far as it dims
		dz.mFullForce = 1f;
		// mLeastForce equals the trigger radius of 4.
		dz.mLeastForce = 4f;
		DZLight lamp = At<DZLight>("DarkLamp", piece, 4, 3);
		lamp.gameObject.AddComponent<Light>().intensity = 2f;
	}

	/// <summary>Lethal goo in a pit of the cave's floor, its texture and normals crawling.</summary>
	static void BuildGoo(Transform piece)
	{
		BoxCollider floor = piece.Find("Floor").GetComponent<BoxCollider>(); // a pit in the floor from 1 to 3
		floor.center = new Vector3(7, -0.5f, 0);
		// Cave B is 11 long. The floor now spans x 3 to 11, FloorEdge spans 0 to 1, and the goo
		// fills 1 to 3 at y -2 to -1.
		floor.size = new Vector3(8, 1, 2);
		Box(Go("FloorEdge", piece), new Vector3(0.5f, -0.5f, 0), new Vector3(1, 1, 2));
		GameObject goo = Box(Mark("Goo", piece, 2, -1.5f).gameObject, Vector3.zero, new Vector3(2, 1, 2)).gameObject;
		// The "Lethal" tag and the "Lethal Bits" layer must exist in the project.
		goo.tag = "Lethal";
		goo.layer = LayerMask.NameToLayer("Lethal Bits");
		goo.AddComponent<MeshRenderer>();
		goo.AddComponent<BaconAnimation>().mOffsetDir = new Vector2(0.2f, 0);
		goo.AddComponent<BaconNormals>();
	}

	/// <summary>A lamp hanging by a cord from a hook, and a claw arm reaching for the player.</summary>
	static void BuildSprings(Transform piece)
	{
		Rigidbody hook = At<Rigidbody>("Hook", piece, 3, 8);
		// The hook is kinematic, so it holds still while the lamp hangs off it.
		hook.isKinematic = true;
		Spring lamp = At<Spring>("HangingLamp", piece, 4, 6);
		lamp.gameObject.AddComponent<Rigidbody>();
		lamp.mAnchor = hook;
		lamp.mSpringConstant = 20f; // hangs half a unit below the hook
		lamp.mGFX = At<MeshRenderer>("Cord", piece, 3, 7).transform;
		AGSystem arm = At<AGSystem>("ClawArm", piece, 1, 6);
		arm.mJoints = new Transform[] { Mark("Joint0", arm.transform, 0, 0), Mark("Joint1", arm.transform, 0, 1), Mark("Joint2", arm.transform, 0, 2) };
		arm.mBones = new Transform[] { Mark("Bone0", arm.transform, 0, 0.5f), Mark("Bone1", arm.transform, 0, 1.5f) };
		// Each entry reads as bone, joint, joint. Bone0 (y 0.5) lies between Joint0 and Joint1,
		// and Bone1 (y 1.5) between Joint1 and Joint2.
		arm.mBoneJointConnection = new Vector3[] { new Vector3(0, 0, 1), new Vector3(1, 1, 2) };
	}

	/// <summary>The level start: a beam widening and closing on the start spot while the player is held (LevelStartEffect).</summary>
	static void BuildLevelStart(Transform start)
	{
		LevelStartEffect beam = At<LevelStartEffect>("StartBeam", start, 0, 1.2f);
		beam.gameObject.AddComponent<MeshRenderer>();
		beam.mSpeed = 1f;
	}

	/// <summary>A premade level's own start: the player held hidden until a lazor overhead fires him in (StartLazor).</summary>
	static void BuildStartLazor(Transform level)
	{
		StartLazor lazor = At<StartLazor>("StartLazor", level, 0, 8);
		WeaponTurret gun = At<WeaponTurret>("LazorGun", lazor.transform, 0, 0);
		gun.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.back); // at the start spot below
		gun.mMoreIgnores = new Collider[0];
		lazor.mLazor = lazor.gameObject.AddComponent<TurretGroup>();
		lazor.mLazor.mTurrets = new WeaponTurret[] { gun };
	}

	/// <summary>The exit portal: its event horizons cross-fade, and the win bursts a flash at the player.</summary>
	static void BuildPortal(Transform end)
	{
		// The horizon and the portal share x 8 with End's exit volume.
		PortalEventHorizon horizon = At<PortalEventHorizon>("Horizon", end, 8, 1);
		horizon.gameObject.AddComponent<MeshRenderer>();
		horizon.mConnected = At<MeshRenderer>("HorizonInner", horizon.transform, 0, 0);
		PortalEffect portal = At<PortalEffect>("Portal", end, 8, 1);
		// The flash has no parent: it is a separate asset the portal spawns.
		ProjHitGFX flash = Add<ProjHitGFX>("PortalFlash");
		flash.gameObject.AddComponent<ParticleEmitter>();
		flash.mGLightTime = 0.5f;
		flash.mGLightIntensity = 6f;
		flash.mGLightColor = Color.cyan;
		flash.mLifeTime = 1f;
		Engine.MakeAsset(flash.gameObject);
		portal.mEffects = new GameObject[] { flash.gameObject };
		ExplosionSeries fireworks = At<ExplosionSeries>("Fireworks", end, 10, 4);
		fireworks.mExplosionLists = new ExplosionList[] { new ExplosionList { mExplosions = new Explosion[] { Blast("Blast0", fireworks.transform) } },
			new ExplosionList { mTimeToActivate = 0.3f, mExplosions = new Explosion[] { Blast("Blast1", fireworks.transform) } } };
	}

	static Explosion Blast(string name, Transform parent)
	{
		Explosion x = Add<Explosion>(name, parent);
		ParticleEmitter e = x.gameObject.AddComponent<ParticleEmitter>();
		x.gameObject.AddComponent<ParticleAnimator>().autodestruct = true;
		x.mEmitters = new ExplosionData[] { new ExplosionData { mEmitter = e, mLifeTime = 0.5f } };
		return x;
	}

	/// <summary>The backgrounds (a sky tinted by height and scrolled with the camera, a flipped haze), the far towers and the drifting bits.</summary>
	static void BuildEnvironment(LevelEnvironment env)
	{
		BackgroundCollection bg = env.mBackgrounds[0];
		Background sky = Add<Background>("Sky", bg.transform);
		sky.gameObject.AddComponent<MeshRenderer>();
		BackgroundColorHeight tint = sky.gameObject.AddComponent<BackgroundColorHeight>();
		tint.mScrolling = sky.gameObject.AddComponent<BaconAnimation>();
		tint.mBGScroll = sky;
		tint.mFlatColor = new Color(0.3f, 0.4f, 0.6f, 1f);
		Add<BackgroundFlipper>("Haze", bg.transform).gameObject.AddComponent<MeshRenderer>();
		Engine.MakeAsset(bg.gameObject);

		ZBitHandler towers = env.mZBitHandlerPrefab = Add<ZBitHandler>("ZBits");
		towers.mLayer1Towers = new GameObject[] { Tower("ZTower A"), Tower("ZTower B") };
		towers.mLayer2Towers = new GameObject[] { Tower("ZTower Cat") };
		towers.mLayer3Towers = new GameObject[] { Tower("ZTower Far") };
		Engine.MakeAsset(towers.gameObject);

		RandomZBitHandler drift = Add<RandomZBitHandler>("DriftingBits", env.transform);
		drift.mMinSpawnTime = 0.5f;
		drift.mMaxSpawnTime = 1.5f;
		drift.mPoolSizePerPrefab = 2;
		// The bit starts 15 right and 25 deep. At -3 per second over its 4 s life, it ends 3 right
		// of the spawn, turned 180°.
		RandomZBit bit = Add<RandomZBit>("DriftBit");
		bit.gameObject.AddComponent<MeshRenderer>();
		bit.mStartOffset = new Vector3(15, 0, 25);
		bit.mMovementPerSecond = new Vector3(-3, 0, 0);
		bit.mRotationPerSecond = new Vector3(0, 0, 45);
		bit.mLifeTime = 4f;
		Engine.MakeAsset(bit.gameObject);
		drift.mPrefabs = new RandomZBit[] { bit };
		Engine.MakeAsset(env.gameObject);
	}

	static GameObject Tower(string name)
	{
		GameObject t = Add<MeshRenderer>(name).gameObject;
		Engine.MakeAsset(t);
		return t;
	}

	/// <summary>The player's ragdoll bones (kept at their length, flailing on death), its hair in the wind, and the damage text.</summary>
	static void BuildRagdollParts()
	{
		RagdollStarter rag = GamePlayer.mRagdoll;
		// This relies on BuildPlayer: mBodies[0] is the spine.
		Rigidbody spine = rag.mRSH.mBodies[0];
		Rigidbody head = At<Rigidbody>("Head", rag.mRoot, 0, 0.8f);
		Rigidbody hair = At<Rigidbody>("Hair", head.transform, -0.3f, 0.2f);
		rag.mRSH.mBodies = new Rigidbody[] { spine, head };
		rag.mRSH.mHair = new Rigidbody[] { hair };
		foreach (Rigidbody body in new Rigidbody[] { spine, head, hair })
		{
			body.isKinematic = true;
			// The "Ragdoll" layer must exist in the project.
			body.gameObject.layer = LayerMask.NameToLayer("Ragdoll");
		}
		spine.gameObject.AddComponent<ChildRagdoll>();
		head.gameObject.AddComponent<ChildRagdoll>();
		hair.gameObject.AddComponent<HairWind>();
		// The chain runs spine to head to hair. Only the spine's link is the root.
		ConstantDistance neck = spine.gameObject.AddComponent<ConstantDistance>();
		neck.mAttatched = head.transform;
		neck.mIsRoot = neck.mIsRagdoll = true;
		neck.mChild = head.gameObject.AddComponent<ConstantDistance>();
		neck.mChild.mAttatched = hair.transform;
		neck.mChild.mIsRagdoll = true;
		At<FloatingText>("DamageText", GamePlayer.transform, 0, 2).gameObject.AddComponent<TextMesh>();
	}

	/// <summary>The drone's glowing core, reddening as it loses health, and its shell that flies off when it dies.</summary>
	static void BuildDroneParts()
	{
		// This relies on BuildEnemyManager: prefab index 0 is the drone.
		Enemy drone = Game.GetComponentInChildren<GenerationTable>().mEnemyManager.GetComponent<EnemyManager>().mEnemyPrefabs[0];
		CoreColorChange core = Add<CoreColorChange>("Core", drone.transform);
		core.mEnemy = drone;
		core.mCoreEmitter = core.gameObject.AddComponent<ParticleEmitter>();
		core.mParticleRenderer = new ParticleRenderer[] { core.gameObject.AddComponent<ParticleRenderer>() };
		core.mLight = core.gameObject.AddComponent<Light>();
		GameObject arcs = Go("Arcs", core.transform);
		core.mArcsEmitter = arcs.AddComponent<ParticleEmitter>();
		core.mArcsAnimator = arcs.AddComponent<ParticleAnimator>();
		Rigidbody shell = At<Rigidbody>("Shell", drone.mRagdoll.transform, 0, 0.3f);
		shell.isKinematic = true;
		drone.mRagdoll.mBodies = new Rigidbody[] { shell };
		// The drone prefab is made an asset again now that it holds the core and shell.
		Engine.MakeAsset(drone.gameObject);
	}
}
