/*
 * Tests the conversion of GameObjects into ECS entities wrapped by DCEntity, the Entity helper
 * extensions, exporting a unit to JSON and spawning it back, and the save and read accessers. The
 * authoring classes add managed component objects at conversion. Health records the lifecycle
 * calls it receives, so the tests can check the awake, start and destroy order. Score with
 * ScoreAccesser, and ScoreBoard for MonoBehaviours, give Accesser values to save as strings and
 * read back. Every test disposes the default world, directly or through StartResources, before it
 * builds entities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityGameFramework.Runtime;
using Xunit;

/// <summary>What Unity generates for [GenerateAuthoringComponent] DCEntity: adds the wrapper at conversion.</summary>
public class DCEntityAuthoring : MonoBehaviour, IConvertGameObjectToEntity
{
    public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem) => dstManager.AddComponentObject(entity, new DCEntity());
}

public class HealthAuthoring : MonoBehaviour, IConvertGameObjectToEntity
{
    public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem) => dstManager.AddComponentObject(entity, new Health());
}

/// <summary>A unit's labels; AuthoringBase hands them to LabelComponentAgent.</summary>
public class LabelComponentAuthoring : AuthoringBase
{
    /// <summary>
    /// Starts with Label.Null, which the export test looks for on the spawned unit.
    /// </summary>
    public List<GameEnum.Label> labels = new List<GameEnum.Label> { GameEnum.Label.Null };
}

public class Health : IComponentData, IAwake, IStart, IOnDestroy
{
    public readonly List<string> calls = new List<string>();
    /// <summary>
    /// Logging the wrapper's asset name shows that the DCEntity was initialised before Awake ran.
    /// </summary>
    public void Awake(DCEntity dCEntity) => calls.Add("awake " + dCEntity.nameCollection.AssetName);
    public void Start(DCEntity dCEntity) => calls.Add("start");
    public void OnDestroy() => calls.Add("destroy");
}

public struct Score : IComponentData
{
    public int value;
}

public class ScoreAccesser : AccesserEntity
{
    /// <summary>
    /// Saves the value as a decimal string; ReadData parses it back with int.Parse, which throws on
    /// non-numeric text.
    /// </summary>
    public override string SaveData(Entity entity) => entity.GetComponentData<Score>().value.ToString();
    /// <summary>
    /// SetOrAddComponentData lets reading work on an entity that has no Score yet, like the copy in
    /// the save test.
    /// </summary>
    public override void ReadData(Entity entity, string data) => entity.SetOrAddComponentData(new Score { value = int.Parse(data) });
}

public class ScoreBoard : AccesserMono
{
    public int best;
    public override string SaveData() => best.ToString();
    /// <summary>
    /// Reads back the decimal string that SaveData wrote.
    /// </summary>
    public override void ReadData(string data) => best = int.Parse(data);
}

public class EntityTests
{
    static EntityTests()
    {
        // Unity compiles the game's scripts into Assembly-CSharp, where Type.GetType finds them by
        // name; here the test's own accessers stand for those.
        AppDomain.CurrentDomain.TypeResolve += (s, e) => typeof(EntityTests).Assembly.GetType(e.Name) != null ? typeof(EntityTests).Assembly : null;
    }

    /// <summary>
    /// The Unit prefab converts with the asset name Unit and carries label authoring, so units
    /// spawned from it get a LabelComponent.
    /// </summary>
    private const string Unit = "<GameObject name=\"Unit\"><EntityConverter assetName=\"Unit\"/><DCEntityAuthoring/><LabelComponentAuthoring/></GameObject>";

    private static string StartResources()
    {
        string dir = FrameworkScene.NewAssets(("Unit.prefab", Unit));
        World.DefaultGameObjectInjectionWorld.Dispose();
        FrameworkScene.Build(null, typeof(ObjectPoolComponent), typeof(ResourceComponent));
        PlayerLoop.RunFrames(1);
        return dir;
    }

    [Fact]
    public void AConverterMakesAnAwakeEntityOfItsObjectOrPrefab()
    {
        StartResources();
        GameObject go = new GameObject("Hero");
        go.transform.position = new Vector3(1, 2, 3);
        ConvertedEntityHolder holder = go.AddComponent<ConvertedEntityHolder>();
        // The rotation is given as Euler radians, a quarter turn about y, and is checked against
        // quaternion.Euler of the same value.
        holder.rotation = new float3(0, Mathf.PI / 2, 0);
        go.AddComponent<DCEntityAuthoring>();
        go.AddComponent<HealthAuthoring>();
        EntityConverter converter = go.AddComponent<EntityConverter>();
        converter.assetName = "Hero";
        // Conversion runs Awake and then Start on Health right away, links the entity to the
        // holder and takes the position from the transform.
        DCEntity dc = converter.Convert();
        Assert.Equal(new[] { "awake Hero", "start" }, dc.GetComponentObject<Health>().calls);
        Assert.Same(dc, dc.entity.DCEntity());
        Assert.Equal(holder.Entity, dc.entity);
        Assert.Equal(new float3(1, 2, 3), dc.translation);
        Assert.Equal(quaternion.Euler(holder.rotation), dc.rotation);
        // quickTranslation matches translation only after the DCEntityCommand system has updated
        // once.
        World.DefaultGameObjectInjectionWorld.GetOrCreateSystem<DCEntityCommand>().Update();
        Assert.Equal(dc.translation, dc.quickTranslation);
        // The source GameObject is destroyed after conversion, which shows once a frame has run.
        PlayerLoop.RunFrames(1);
        Assert.True(go == null);

        // The spawns with and without the second argument both come from the Unit prefab, and both
        // link back through DCEntity(); the fast one still gets its LabelComponent.
        DCEntity slow = DCEntityCommand.SpawnEntityOfConvert("Unit");
        DCEntity fast = DCEntityCommand.SpawnEntityOfConvert("Unit", true);
        Assert.Equal(("Unit", "Unit"), (slow.nameCollection.AssetName, fast.nameCollection.AssetName));
        Assert.Same(slow, slow.entity.DCEntity());
        Assert.Same(fast, fast.entity.DCEntity());
        Assert.NotNull(fast.LabelComponent);
    }

    [Fact]
    public void EntityHelpersAddFindTurnAndDestroyOnTheDefaultWorld()
    {
        World.DefaultGameObjectInjectionWorld.Dispose();
        // The wrapper is added as a component object, which is how DCEntity() finds it again from
        // the entity.
        Entity e = EntityExtension.NewEntity("unit");
        DCEntity dc = new DCEntity();
        dc.Initialize(e, "unit", "u1");
        e.AddComponentObject(dc);
        // Adding Health through the entity calls Awake and Start at once, with the wrapper's asset
        // name.
        e.AddComponentObject<Health>();
        Health health = dc.GetComponentObject<Health>();
        Assert.Equal(new[] { "awake unit", "start" }, health.calls);
        // TryGetComponentObjectLoose finds a component object by an interface it implements, here
        // IStart.
        Assert.True(e.TryGetComponentObjectLoose(out IStart start) && start == health);
        dc.AddComponentObject(new LabelComponent());
        dc.LabelComponent.FillLabels("Null");
        Assert.True(dc.ContainsLabel(GameEnum.Label.Null));

        e.SetOrAddComponentData(new Score { value = 3 });
        // A second SetOrAddComponentData overwrites the value instead of failing on an existing
        // component.
        e.SetOrAddComponentData(new Score { value = 4 });
        Assert.True(dc.TryGetComponentData(out Score score) && score.value == 4);
        e.SetTranslation(new float3(0, 5, 0));
        // The expected rotation is LookRotation of (3,0,4), not of (3,-5,4) from the entity at
        // height 5, so the look at the point is taken flat and the height difference is left out.
        e.LookAtPoint(new float3(3, 0, 4));
        Assert.Equal((quaternion)Quaternion.LookRotation(new Vector3(3, 0, 4)), e.GetRotation());
        // Disabling the entity adds Unity's Disabled tag.
        e.SetEnable(false);
        Assert.True(e.HasComponent<Disabled>());

        // Destroy calls OnDestroy on Health and clears the wrapper, so DCEntity() returns null
        // afterwards.
        e.Destroy();
        Assert.Equal("destroy", health.calls[^1]);
        Assert.False(dc.IsHas());
        Assert.Null(e.DCEntity());
    }

    [Fact]
    public void AnExportedUnitSpawnsBackWithTheSameData()
    {
        string dir = StartResources();
        Directory.CreateDirectory(Path.Combine(dir, "Agents"));
        GameObject go = new GameObject("Unit");
        // The export runs when the object turns active, so its path and name are set while the
        // object is still inactive.
        go.SetActive(false);
        go.AddComponent<LabelComponentAuthoring>();
        AgentConvertToEntityDataFile export = go.AddComponent<AgentConvertToEntityDataFile>();
        export.exportPath = "Agents";
        export.jsonName = "unit";
        go.SetActive(true);
        string json = File.ReadAllText(Path.Combine(dir, "Agents", "unit.json"));
        // Refresh makes the newly written JSON findable by Addressables under the name unit.
        Addressables.Refresh();

        DCEntity fromAsset = DCEntityCommand.SpawnEntityOfTextAsset("unit");
        DCEntity fromData = DCEntityCommand.SpawnEntityOfData(json);
        Assert.True(fromAsset.ContainsLabel(GameEnum.Label.Null));
        Assert.Same(fromData, fromData.entity.DCEntity());
        // Serialising the entity spawned from the JSON gives back the same text.
        Assert.Equal(json, new DCEntityAgent().GetSerializableData(fromData.entity));
    }

    [Fact]
    public void SavedComponentsReadBackIntoAnotherEntityOrObject()
    {
        World.DefaultGameObjectInjectionWorld.Dispose();
        Entity e = EntityExtension.NewEntity();
        e.AddComponentData(new Score { value = 7 });
        Entity copy = EntityExtension.NewEntity();
        // SaveAllData produces one string for the accessed components, and ReadAllData applies it
        // to another entity.
        Accesser.ReadAllData(copy, Accesser.SaveAllData(e));
        Assert.Equal(7, copy.GetComponentData<Score>().value);

        GameObject a = new GameObject("a");
        a.AddComponent<ScoreBoard>().best = 9;
        GameObject b = new GameObject("b");
        ScoreBoard board = b.AddComponent<ScoreBoard>();
        // The same pair works on GameObjects through their AccesserMono scripts.
        Accesser.ReadAllData(b, Accesser.SaveAllData(a));
        Assert.Equal(9, board.best);
        // Text that is not JSON is logged as a read-data error rather than thrown.
        Assert.Contains(ModuleTests.Logged(() => Accesser.ReadAllData(b, "no json")), m => m.StartsWith("read data faild"));
    }
}
