/*
 * Exercises grass placement and streaming: data files, raycasting blades onto ground, layer
 * culling distances, rescaling by camera distance, pooled blades moved ahead of the camera,
 * quality presets, the settings button and the debug panel. Scenes are built inside Host.Load, and
 * non-public fields are written by reflection through Set. Results that arrive over several frames
 * are awaited with Until, which runs frames against a five-second wall clock. onGrassProcessed
 * callbacks are counted in cycles, so a check made after cycle n sees at least n finished cycles.
 * Several expectations rest on the data files "_1" and "_2" and on PlayerPrefs keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using GrassKostyl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Quality = GrassKostyl.GrassPresetController.Quality;

public class GrassTests
{
    /// <summary>
    /// A fresh instance per test makes this start at zero each time.
    /// </summary>
    int cycles;

    public GrassTests()
    {
        Host.Reset();
    }

    static void Set(object target, string field, object value)
    {
        // Private fields declared on a base class are not found, and a wrong name makes GetField
        // return null so that SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Until(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Alternates a 2 ms sleep with one frame until done holds or 5 s of real time pass, then
        // asserts done once more, so a timeout fails the test instead of hanging it.
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            Thread.Sleep(2);
            Host.Frame();
        }
        Assert.True(done());
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);
    }

    static GrassCreator Creator(int layer)
    {
        var creator = new GameObject("creator").AddComponent<GrassCreator>();
        creator.grassPrefab = Host.Prefab(new GameObject("blade"));
        // The blade layer is the one whose cull distance the controller tests read: 8 for the
        // first creator and 9 for the second.
        creator.grassPrefab.layer = layer;
        return creator;
    }

    static Camera Cam(Vector3 position)
    {
        var camera = new GameObject("camera").AddComponent<Camera>();
        camera.transform.position = position;
        camera.farClipPlane = 100;
        return camera;
    }

    static GrassController ControllerScene(GrassController.GrassType type, Vector3 cameraAt, Action<GrassController> build = null)
    {
        GrassController controller = null;
        Host.Load(() =>
        {
            controller = new GameObject("grass").AddComponent<GrassController>();
            controller.camera = Cam(cameraAt);
            controller.grassDataFileId = "_2";
            controller.grassCreator1 = Creator(8);
            // grassType is not public, so it goes through Set; build also runs inside Load, so its
            // setup is in place before Load returns.
            Set(controller, "grassType", type);
            build?.Invoke(controller);
        });
        return controller;
    }

    static GrassPresetController.QualityPreset[] Preset(int size)
    {
        // The fade distance is ten times the size, so sizes 2, 4 and 6 give 20, 40 and 60.
        return new[] { new GrassPresetController.QualityPreset { size = size, distance = 10 * size } };
    }

    static GrassPools PoolScene(Pool pool, bool presets = false, InitType initOn = InitType.awake)
    {
        GrassPools pools = null;
        Host.Load(() =>
        {
            pool.grassCreator = Creator(8);
            pools = new GameObject("pools").AddComponent<GrassPools>();
            pools.cameraTransform = Cam(new Vector3(-7.5f, 0, -12)).transform;
            pools.initOn = initOn;
            Set(pools, "pools", new[] { pool });
            if (presets)
            {
                var preset = pools.gameObject.AddComponent<GrassPresetController>();
                preset.lowQualityPreset = Preset(2);
                preset.mediumQualityPreset = Preset(4);
                preset.hightQualityPreset = Preset(6);
                // With a minimum of 1 any machine reaches medium and none reaches high, so medium
                // is picked when no choice was saved.
                preset.mediumQualityMemoryMinSize = 1;
                preset.highQualityMemoryMinSize = int.MaxValue;
            }
        });
        return pools;
    }

    [Fact]
    public void Data_ReadsShippedFilesInBothFormats()
    {
        var chunks = PoolDataLoader.LoadChunksData("_1");
        Assert.Single(chunks);
        Assert.Equal(5, chunks[0].positions.Length);
        Near(new Vector3(-0.5f, 0, -0.5f), chunks[0].positions[4][1]);
        // The Vector4 comparisons use the struct's field-by-field equality, so values must match
        // exactly.
        Assert.Equal(new Vector4(0, -10, 10, 0), chunks[0].AABBsXZ[1]);
        var pools = PoolDataLoader.LoadPoolsData("_2");
        Assert.Equal(5, pools.positionChunks1.Length);
        Near(new Vector3(-1, 0, 0), pools.positionChunks2[1][1]);
        Assert.Equal(new[] { new Vector4(-10, -10, 10, 10) }, pools.chunksAABBsXZ2);
        // "_2" has no third set, and it comes back null.
        Assert.Null(pools.positionChunks3);
    }

    [Fact]
    public void Data_MissingFileOrOtherVersionComesBackEmptyWithoutThrow()
    {
        var other = Path.Combine(AppContext.BaseDirectory, "Resources", "GrassData", "GrassData_v2.bytes");
        // The copy of "_1" gets its first byte set to 2, which both loaders report as "version 2".
        var bytes = File.ReadAllBytes(other.Replace("_v2", "_1"));
        bytes[0] = 2;
        File.WriteAllBytes(other, bytes);
        var error = Console.Error;
        var log = new StringWriter();
        // Console.Error is captured so the messages can be counted; it is restored and the copy
        // deleted in finally even when an assertion fails.
        Console.SetError(log);
        try
        {
            Assert.Null(PoolDataLoader.LoadChunksData("_v2"));
            // A rejected file gives null from LoadChunksData but an object with null
            // positionChunks1 from LoadPoolsData.
            Assert.Null(PoolDataLoader.LoadPoolsData("_v2").positionChunks1);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log.ToString(), "version 2").Count);
            Assert.Null(PoolDataLoader.LoadChunksData("_none"));
            Assert.Null(PoolDataLoader.LoadPoolsData("_none").positionChunks1);
            Assert.Contains("Exception", log.ToString());
        }
        finally
        {
            Console.SetError(error);
            File.Delete(other);
        }
    }

    static void Box(Vector3 center, Vector3 size, int layer)
    {
        var box = new GameObject("box");
        box.layer = layer;
        box.transform.position = center;
        box.AddComponent<BoxCollider>().size = size;
    }

    static GrassCreator GridCreator(float tilt)
    {
        var creator = Creator(10);
        creator.transform.SetPositionAndRotation(new Vector3(0, 5, 0), Quaternion.Euler(tilt, 0, 0));
        // A 4 by 4 grid without jitter: rays hit only layer 0, spots over a layer-8 object are
        // dropped, and blades sit 0.1 above the hit with a 90 degree yaw.
        creator.size = 4;
        creator.randomize = false;
        creator.raycastMask = 1;
        creator.excludeLayers = 1 << 8;
        creator.prefabPositionOffset = new Vector3(0, 0.1f, 0);
        creator.overrideRotationY = true;
        creator.yRotation = 90;
        return creator;
    }

    [Fact]
    public void Creator_RaycastsGridOntoGroundBelowItself()
    {
        GrassCreator creator = null, tilted = null;
        Host.Load(() =>
        {
            // The ground's top is at y 0 on layer 0; a layer-8 strip covers x -2.25 to -1.75 and a
            // layer-9 strip x 0.75 to 1.25.
            Box(new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20), 0);
            Box(new Vector3(-2, 0.5f, 0), new Vector3(0.5f, 1, 20), 8);
            Box(new Vector3(1, 1, 0), new Vector3(0.5f, 1, 20), 9);
            creator = GridCreator(0);
            tilted = GridCreator(60);
        });
        creator.GenerateGrass();
        // 12 blades match a grid at x and z from -2 to 1 with the x = -2 column dropped; the x = 1
        // column stays at y 0.1 because layer 9 is outside the raycast mask.
        Assert.Equal(12, creator.transform.childCount);
        Near(new Vector3(-1, 0.1f, -2), creator.transform.GetChild(0).position);
        Near(new Vector3(1, 0.1f, 1), creator.transform.GetChild(11).position);
        Assert.True(creator.transform.GetChild(0).rotation == Quaternion.Euler(0, 90, 0));
        // Tilted 60 degrees, the creator must reject every spot until maxNormalAngle is raised to
        // 70.
        tilted.GenerateGrass();
        Assert.Equal(0, tilted.transform.childCount);
        tilted.maxNormalAngle = 70;
        tilted.GenerateGrass();
        Assert.Equal(12, tilted.transform.childCount);
    }

    [Fact]
    public void Creator_SplitsChunksAndPlacesStoredBlades()
    {
        GrassCreator creator = null;
        Host.Load(() => creator = Creator(8));
        creator.transform.position = new Vector3(10, 0, 20);
        creator.size = 12;
        var chunks = creator.GetChunksAABBs();
        Assert.Equal(new Vector4(16, 4, 18, 6), chunks[1]);
        Assert.Equal(new Vector4(14, 6, 16, 8), chunks[6]);
        creator.GenerateGrass(PoolDataLoader.LoadChunksData("_1")[0]);
        // Chunk data from "_1" gives 18 blades, the last at (-0.5, 0, -0.5); sets 2 and 3 from
        // "_2" bring the count to 24.
        Assert.Equal(18, creator.transform.childCount);
        Near(new Vector3(-0.5f, 0, -0.5f), creator.transform.GetChild(17).position);
        creator.GenerateGrass(PoolDataLoader.LoadPoolsData("_2"), 2, 3);
        Assert.Equal(24, creator.transform.childCount);
        Near(new Vector3(-1, 0, 0), creator.transform.GetChild(23).position);
    }

    [Fact]
    public void Controller_SimpleCullingPlacesGrassAndSetsCullDistances()
    {
        var controller = ControllerScene(GrassController.GrassType.simpleCulling, Vector3.zero, c =>
        {
            c.grassCreator2 = Creator(9);
            Set(c, "cullSpherical", true);
        });
        controller.Init();
        var camera = controller.camera;
        Assert.Equal(18, controller.grassCreator1.transform.childCount);
        Assert.Equal(6, controller.grassCreator2.transform.childCount);
        Assert.True(camera.layerCullSpherical);
        // Layer 8 gets 20 and layer 9 gets 10, and setting Grass2Distance changes the layer-9
        // entry at once, with no frame between.
        Assert.Equal(20, camera.layerCullDistances[8]);
        Assert.Equal(10, camera.layerCullDistances[9]);
        controller.Grass2Distance = 30;
        Assert.Equal(30, camera.layerCullDistances[9]);
    }

    [Fact]
    public void Controller_ScaleRescalesGrassByCameraDistanceEachCycle()
    {
        var controller = ControllerScene(GrassController.GrassType.scale, new Vector3(-7.5f, 0, -7.5f));
        controller.Init();
        controller.onGrassProcessed += () => cycles++;
        var grass = controller.grassCreator1.transform;
        Until(() => cycles >= 1);
        Near(Vector3.one, grass.GetChild(0).localScale);
        // The camera stands on the corner blade, which keeps scale 1; a blade the square root of
        // 200 away (about 14.1) scales to about 0.29, and child 15, past 20, scales to zero.
        Near(Vector3.one * (1 - Mathf.Sqrt(200) / 20), grass.GetChild(12).localScale);
        Near(Vector3.zero, grass.GetChild(15).localScale);
        controller.camera.transform.position = new Vector3(7.5f, 0, 7.5f);
        // Waiting two more cycles rather than one allows for a cycle already running when the
        // camera moved.
        Until(() => cycles >= 3);
        Near(Vector3.zero, grass.GetChild(0).localScale);
        Near(Vector3.one, grass.GetChild(15).localScale);
    }

    [Fact]
    public void Controller_PoolMovesBladesAheadOfCameraFromFirstCycle()
    {
        var controller = ControllerScene(GrassController.GrassType.pool, new Vector3(-7.5f, 0, -12), c =>
        {
            // The controller sits far off at (100, 0, 100), yet the blades are expected near the
            // camera.
            c.transform.position = new Vector3(100, 0, 100);
            Set(c.gameObject.AddComponent<GrassPool>(), "poolSize1", 3);
        });
        controller.Init();
        controller.onGrassProcessed += () => cycles++;
        var grass = controller.grassCreator1.transform;
        Until(() => cycles >= 1);
        Near(new Vector3(-7.5f, 0, -7.5f), grass.GetChild(0).position);
        // From (-7.5, 0, -12) looking along +z the nearest slot is 4.5 away, so its scale is 1 -
        // 4.5/20 = 0.775.
        Assert.Equal(1 - 4.5f / 20, grass.GetChild(0).localScale.x, 4);
        controller.camera.transform.SetPositionAndRotation(new Vector3(7.5f, 0, 12), Quaternion.Euler(0, 180, 0));
        Until(() => cycles >= 3);
        Near(new Vector3(7.5f, 0, 7.5f), grass.GetChild(0).position);
    }

    [Fact]
    public void Pools_EachCyclePlacesNearestBladesAheadOfCameraAndAppliesSetters()
    {
        var pool = new Pool { size = 20, fadeDistance = 20 };
        var pools = PoolScene(pool, false, InitType.start);
        Pool[] withoutData = { new Pool(), new Pool() };
        // Two pools without data are added through Set before the first cycle; they must end up
        // disabled.
        Set(pools, "pools", new[] { pool, withoutData[0], withoutData[1] });
        pools.onGrassProcessed += () => cycles++;
        Until(() => cycles >= 1);
        Near(new Vector3(-7.5f, 0, -7.5f), pool.spawned[0].position);
        // Pools fade by squared distance: 1 - 20.25/400 is about 0.949.
        Assert.Equal(1 - 20.25f / 400, pool.spawned[0].localScale.x, 4);
        Near(Vector3.zero, pool.spawned[19].localScale);
        pools.cameraTransform.SetPositionAndRotation(new Vector3(7.5f, 0, 12), Quaternion.Euler(0, 180, 0));
        Until(() => cycles >= 3);
        Near(new Vector3(7.5f, 0, 7.5f), pool.spawned[0].position);
        // The setters take effect on a later cycle: 5 blades at scale (1 - 20.25/1600) * 0.5,
        // about 0.494.
        pools.SetPoolSize(0, 5);
        pools.SetFadeDistance(0, 40);
        pools.SetScaleMultiplayer(0, 0.5f);
        Until(() => cycles >= 5);
        Assert.Equal(5, pool.grassCreator.transform.childCount);
        Assert.Equal((1 - 20.25f / 1600) * 0.5f, pool.spawned[0].localScale.x, 4);
        // Deactivating the pool removes all of its blades, and reactivating it rebuilds 5 near the
        // camera.
        pools.SetPoolActive(0, false);
        Until(() => cycles >= 6);
        Assert.Equal(0, pool.grassCreator.transform.childCount);
        pools.SetPoolActive(0, true);
        Until(() => cycles >= 8);
        Assert.Equal(5, pool.grassCreator.transform.childCount);
        Near(new Vector3(7.5f, 0, 7.5f), pool.spawned[0].position);
        Assert.All(withoutData, p => Assert.False(p.enable));
    }

    [Fact]
    public void PoolJobs_RunMarksJobsNotDoneWhenQueued()
    {
        var positions = new List<Vector3>();
        // Points run along +z from 200 down to 100.01 in chunk 1, behind an empty chunk 0; the
        // nearest is the last, index 9999.
        for (int i = 0; i < 10000; i++)
        {
            positions.Add(new Vector3(0, 0, 200 - i * 0.01f));
        }
        var pool = new Pool { closestIDs = new PoolId[1], scales = new float[1], fadeDistance_ = 50, multiplayer_ = 1 };
        pool.chunkData = new ChunksData { positions = new[] { new List<Vector3>(), positions }, AABBsXZ = new[] { new Vector4(-1, -1, 1, 1) } };
        // These static fields are shared by every pool and must be set before the jobs run.
        Pool.cameraPosition = Vector3.zero;
        Pool.cameraDirection = Vector3.forward;
        var jobs = new PoolJobsController();
        jobs.Init(new[] { pool });
        jobs.Run();
        // Run only queues the work, so IsDone is still false right after it.
        Assert.False(jobs.IsDone());
        Until(jobs.IsDone);
        Assert.Equal(9999, pool.closestIDs[0].positionId);

        // Both new points are 600 away (360, 480 is a 3-4-5 multiple), so distance does not
        // decide; index 0, straight ahead, is expected from a direct PoolJob.Run.
        pool.chunkData.positions[1] = new List<Vector3> { new Vector3(0, 0, 600), new Vector3(360, 0, 480) };
        new PoolJob(pool).Run(null);
        Assert.Equal(0, pool.closestIDs[0].positionId);
    }

    [Fact]
    public void Quality_AppliesPresetFromMemoryAndSavesIt()
    {
        var pool = new Pool { size = 3 };
        var presets = PoolScene(pool, true).GetComponent<GrassPresetController>();
        // With no saved choice the memory rule picks medium: 4 blades, fade 40, and the choice is
        // stored in SavedQuality.
        Assert.Equal(Quality.Medium, presets.Quality_);
        Assert.Equal(4, pool.spawned.Length);
        Assert.Equal(40, pool.fadeDistance);
        Assert.Equal((int)Quality.Medium, PlayerPrefs.GetInt("SavedQuality", -1));
    }

    [Fact]
    public void Quality_SavedQualityWinsAndMemoryThresholdsPick()
    {
        PlayerPrefs.SetInt("SavedQuality", (int)Quality.High);
        var pool = new Pool { size = 3 };
        var presets = PoolScene(pool, true).GetComponent<GrassPresetController>();
        // A saved High wins over the memory rule and gives 6 blades.
        Assert.Equal(6, pool.spawned.Length);
        var memory = SystemInfo.systemMemorySize;
        // The thresholds are inclusive: a minimum equal to memory still qualifies, while memory +
        // 1 does not.
        presets.mediumQualityMemoryMinSize = memory + 1;
        Assert.Equal(Quality.Low, presets.GetPreferedQuality());
        presets.mediumQualityMemoryMinSize = memory;
        presets.highQualityMemoryMinSize = memory + 1;
        Assert.Equal(Quality.Medium, presets.GetPreferedQuality());
        presets.highQualityMemoryMinSize = memory;
        Assert.Equal(Quality.High, presets.GetPreferedQuality());
    }

    [Fact]
    public void Settings_ButtonSwitchesBetweenPreferredQualityAndLow()
    {
        PlayerPrefs.SetInt("SavedQuality", (int)Quality.Low);
        var pool = new Pool { size = 3 };
        var pools = PoolScene(pool, true);
        var settings = new GameObject("settings").AddComponent<GrassSettingsKostyl>();
        settings.presetController = pools.GetComponent<GrassPresetController>();
        settings.button = new GameObject("button");
        settings.text = new GameObject("label", typeof(RectTransform)).AddComponent<Text>();
        Host.Frame();
        Assert.Equal("Enable grass", settings.text.text);
        // Each press flips between the memory-preferred medium (4 blades) and Low (2 blades); the
        // label changes at once, while the pool resizes over later frames.
        settings.OnButton();
        Assert.Equal("Disable grass", settings.text.text);
        Until(() => pool.spawned.Length == 4);
        settings.OnButton();
        Assert.Equal("Enable grass", settings.text.text);
        Until(() => pool.spawned.Length == 2);
    }

    static (GrassDebug, Text) Panel(string field, object target)
    {
        var debug = new GameObject("debug").AddComponent<GrassDebug>();
        Set(debug, field, target);
        var text = new GameObject("log", typeof(RectTransform)).AddComponent<Text>();
        Set(debug, "logText", text);
        return (debug, text);
    }

    [Fact]
    public void Debug_ScrollbarsSetGrassDistancesAndFarPlane()
    {
        Text text = null;
        Scrollbar[] bars = new Scrollbar[4];
        string[] names = { "scrollbar1Grass", "scrollbar2Grass", "scrollbar3Grass", "scrollBarFarPlane" };
        var controller = ControllerScene(GrassController.GrassType.simpleCulling, Vector3.zero, c =>
        {
            (GrassDebug debug, Text log) = Panel("grassController", c);
            text = log;
            // With initOnStart set, the panel starts the controller on the first frame.
            Set(debug, "initOnStart", true);
            for (int i = 0; i < 4; i++)
            {
                bars[i] = new GameObject(names[i], typeof(RectTransform)).AddComponent<Scrollbar>();
                Set(debug, names[i], bars[i]);
            }
        });
        Host.Frame();
        Assert.True(controller.Inited);
        Assert.Equal(new[] { 0.2f, 0.1f, 0.1f }, new[] { bars[0].value, bars[1].value, bars[2].value });
        bars[0].value = 0.5f;
        // Bar 0 at 0.5 sets layer 8 to 50, while the far-plane bar at 0.5 gives 75.01, not half of
        // 100.
        Assert.Equal(50, controller.camera.layerCullDistances[8]);
        bars[3].value = 0.5f;
        Assert.Equal(75.01f, controller.camera.farClipPlane, 4);
        bars[2].value = 0.2f;
        Host.Frame();
        // The log joins the distances and the processing time with no separator; this controller
        // reports a processing time of -1.
        Assert.Equal("Far plane: 75.01, grass 1: 50.00, grass 2: 10.00, grass 3: 15.00Grass processing time: -1", text.text);
    }

    [Fact]
    public void Debug_PoolsPanelAveragesProcessingTimeAndReachesPools()
    {
        var pool = new Pool { size = 3 };
        var pools = PoolScene(pool, true, InitType.start);
        (GrassDebug debug, Text text) = Panel("grassPools", pools);
        debug.InitPools();
        Assert.True(pools.Inited);
        var times = new List<float>();
        pools.onGrassProcessed += () => times.Add(Time.unscaledTime);
        Until(() => times.Count >= 3);
        // Disabling the pools stops further callbacks before the label is read; the value shown is
        // the mean gap over three callbacks, (t2 - t0) / 2.
        pools.enabled = false;
        Host.Frame();
        float average = float.Parse(text.text.Substring("Grass processing time: ".Length));
        Assert.Equal((times[2] - times[0]) / 2, average, 4);
        pools.enabled = true;
        // The panel's setters reach the pools: the first pool's size goes to 5, and Low brings it
        // to 2.
        debug.SetFirstPoolSize(5);
        Until(() => pool.spawned.Length == 5);
        debug.SetQuality((int)Quality.Low);
        Until(() => pool.spawned.Length == 2);
    }
}
