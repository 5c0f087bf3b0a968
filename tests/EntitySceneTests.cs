/*
 * Tests EntityComponent and SceneComponent against XML configs written into a fresh asset folder.
 * StartEntities and StartScenes build the framework object while it is inactive and set the config
 * TextAsset loaded through Addressables. They then run two frames so the components finish
 * starting before the tests call them. TestEntity is the pooled script the entity tests open and
 * close: its active flag is its dormant state, and joining a group reparents it under the group's
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityGameFramework.Runtime;
using Xunit;

/// <summary>The caller's entity script, as IEntity asks: its own pooled object, moved into a group's object.</summary>
public class TestEntity : MonoBehaviour, IEntity, IObject
{
    /// <summary>
    /// Counts OnInit calls, so a test can see that reopening a pooled entity does not initialise it
    /// again.
    /// </summary>
    public int inits;
    private string m_Name;
    public string Name => m_Name;
    public MonoBehaviour Target => this;
    public IObject IObject => this;
    /// <summary>
    /// Dormant means inactive, which OnClose sets and OnOpen clears.
    /// </summary>
    public bool IsDormant => !gameObject.activeSelf;
    object IObject.Target => this;
    /// <summary>
    /// Reparenting under the group's transform is what lets tests check group membership through
    /// transform.parent.
    /// </summary>
    public void OnAddToGroup(IEntityGroup entityGroup) => transform.SetParent(((DefaultEntityGroup)entityGroup).transform);
    public void OnInit() => inits++;
    public void OnOpen() => gameObject.SetActive(true);
    public void OnClose() => gameObject.SetActive(false);
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, which is why the removal test runs a
    /// frame before checking that the object is gone.
    /// </summary>
    public void OnDes() => Destroy(gameObject);
    public void SetName(string objectName) => m_Name = objectName;
}

public class EntitySceneTests
{
    /// <summary>
    /// The Monsters group holds two entities built from the same Ball prefab. PetBall names its own
    /// group, Pets, which the config does not declare; in the first test it comes from a child
    /// object of the framework object.
    /// </summary>
    private const string EntityConfig = "<Root><EntityGroup groupName=\"Monsters\" groupAddressKey=\"Monsters\"><Entity entityName=\"PetBall\" entityAddressKey=\"Ball\" entityGroupName=\"Pets\"/><Entity entityName=\"Ball\" entityAddressKey=\"Ball\"/></EntityGroup></Root>";

    private static EntityComponent StartEntities(string config, Action<GameObject> setup = null)
    {
        FrameworkScene.NewAssets(("EntityConfig.xml", config), ("Ball.prefab", "<GameObject name=\"Ball\"><TestEntity/></GameObject>"), ("PetBall.prefab", "<GameObject name=\"PetBall\"><TestEntity/></GameObject>"));
        GameObject go = FrameworkScene.Build(g =>
        {
            setup?.Invoke(g);
            // The config must be in place before the object wakes, so it is set in Build's setup
            // while the object is still inactive.
            g.GetComponent<EntityComponent>().textAsset = Addressables.LoadAssetAsync<TextAsset>("EntityConfig").WaitForCompletion();
        }, typeof(ObjectPoolComponent), typeof(ResourceComponent), typeof(EntityComponent));
        PlayerLoop.RunFrames(2);
        return go.GetComponent<EntityComponent>();
    }

    [Fact]
    public void EntitiesOpenFromThePoolFirstCloseIntoItAndAreRemoved()
    {
        // The Pets child is made in setup, before the component wakes, so it is found as a group
        // and listed ahead of the config's Monsters group.
        EntityComponent entities = StartEntities(EntityConfig, g => new GameObject("Pets").AddComponent<DefaultEntityGroup>().transform.SetParent(g.transform));
        Assert.Equal(new[] { "Pets", "Monsters" }, entities.GetAllGroup().ConvertAll(x => ((DefaultEntityGroup)x).Name));

        // Ball's default group is Monsters, the group it is declared in.
        TestEntity ball = entities.OpenEntityInDefaultGroup<TestEntity>("Ball");
        Transform monsters = ((DefaultEntityGroup)entities.GetEntityGroup("Monsters")).transform;
        Assert.Same(monsters, ball.transform.parent);
        TestEntity second = entities.OpenEntityInGroup<TestEntity>("Ball", "Pets");
        // A second open while the first is still in use gets a new instance.
        Assert.NotSame(ball, second);

        entities.CloseEntity(ball);
        Assert.True(ball.IsDormant);
        // Once closed, the same instance comes back from the pool and is reopened without a second
        // OnInit (inits stays 1).
        Assert.Same(ball, entities.OpenEntity<TestEntity>("Ball"));
        Assert.False(ball.IsDormant);
        Assert.Equal(1, ball.inits);

        // Removing the entity destroys its object; Unity's overloaded == reports it as null only
        // after the frame runs.
        entities.RemoveEntity(ball);
        PlayerLoop.RunFrames(1);
        Assert.True(ball == null);
        // AcquireObjectType.Single hands back the Ball that is already open, second, rather than a
        // new one.
        Assert.Same(second, entities.OpenEntity<TestEntity>("Ball", AcquireObjectType.Single));

        // Closing a group deactivates its object, and opening the group activates it again.
        entities.CloseEntityGroup("Monsters");
        Assert.False(monsters.gameObject.activeSelf);
        entities.OpenEntityGroup("Monsters");
        Assert.True(monsters.gameObject.activeSelf);
        // An entity's own group name holds for that entity only.
        Assert.Equal("Pets", entities.OpenEntityInDefaultGroup<TestEntity>("PetBall").transform.parent.name);
    }

    [Fact]
    public void BadEntityInputIsRefused()
    {
        EntityComponent entities = StartEntities(EntityConfig);
        // An unknown entity name logs an error and returns null rather than throwing.
        List<string> errors = ModuleTests.Logged(() => Assert.Null(entities.OpenEntity<TestEntity>("NoSuchEntity")));
        Assert.Contains("load entity faild: NoSuchEntity", errors);
        Assert.Contains("not group Nowhere", ModuleTests.Logged(() => Assert.Null(entities.GetEntityGroup("Nowhere"))));

        // LoadEntityConfig throws on a bad config: one with no group, or an entity with no name.
        Exception e = Assert.ThrowsAny<Exception>(() => entities.LoadEntityConfig(new TextAsset("<Root/>")));
        Assert.Equal("no entity group in config", e.Message);
        e = Assert.ThrowsAny<Exception>(() => entities.LoadEntityConfig(new TextAsset("<Root><EntityGroup groupName=\"G\"><Entity entityAddressKey=\"Ball\"/></EntityGroup></Root>")));
        Assert.Equal("entity name is invalid", e.Message);
        // A child of the framework object that has no group script is only logged, and the start
        // still returns.
        errors = ModuleTests.Logged(() => StartEntities(EntityConfig, g => new GameObject("Plain").transform.SetParent(g.transform)));
        Assert.Contains(errors, x => x.Contains("UIGroup script is not find in group !Plain"));
    }
}

public class SceneTests
{
    /// <summary>
    /// Level1 loads additively and becomes active; Level2 has no addressable key and is not made
    /// active. Group type 0 is what the first scene test exercises.
    /// </summary>
    private const string SceneConfig = "<Root><SceneGroup GroupName=\"Levels\" GroupType=\"0\"><SceneInfo SceneName=\"Level1\" AddressableKey=\"Level1\" LoadSceneMode=\"1\" SetActive=\"true\"/><SceneInfo SceneName=\"Level2\" LoadSceneMode=\"1\" SetActive=\"false\"/></SceneGroup></Root>";

    private static SceneComponent StartScenes()
    {
        FrameworkScene.NewAssets(("SceneConfig.xml", SceneConfig));
        // A Start scene is loaded before the build, so a scene is already open when the component
        // wakes.
        SceneManager.LoadSceneAsync("Start");
        GameObject go = FrameworkScene.Build(g => g.GetComponent<SceneComponent>().textAsset = Addressables.LoadAssetAsync<TextAsset>("SceneConfig").WaitForCompletion(), typeof(SceneComponent));
        PlayerLoop.RunFrames(2);
        return go.GetComponent<SceneComponent>();
    }

    [Fact]
    public void ASceneOfAGroupOfTypeZeroUnloadsTheGroupsLoadedScenesFirst()
    {
        SceneComponent scenes = StartScenes();
        List<string> done = new List<string>();
        // Another scene that finishes first is unloaded, and the load waits on for its own.
        SceneManager.LoadSceneAsync("Other", LoadSceneMode.Additive);
        // The callback reads the active scene, which shows that Level1 was made active before the
        // callback ran.
        scenes.LoadSceneAsync("Level1", _ => done.Add(SceneManager.GetActiveScene().name));
        // IsLoading turns true as soon as the call returns and goes back to false within two
        // frames.
        Assert.True(scenes.IsLoading);
        PlayerLoop.RunFrames(2);
        Assert.False(scenes.IsLoading);
        Assert.Equal(new[] { "Level1" }, done);

        // Loading Level2 from the type-0 group unloads Level1 first; the last checks show that
        // Other is gone as well.
        scenes.LoadSceneAsync("Level2", _ => done.Add("Level2"));
        PlayerLoop.RunFrames(4);
        Assert.Equal(new[] { "Level1", "Level2" }, done);
        Assert.False(SceneManager.GetSceneByName("Level1").IsValid() || SceneManager.GetSceneByName("Other").IsValid());
        Assert.True(SceneManager.GetSceneByName("Level2").IsValid());
    }

    [Fact]
    public void AnUnknownSceneThrowsAndALoadWhileLoadingIsDropped()
    {
        SceneComponent scenes = StartScenes();
        // A name missing from the config throws at once, unlike an unknown entity, which only
        // logs.
        Exception e = Assert.ThrowsAny<Exception>(() => scenes.LoadSceneAsync("NoSuchScene", null));
        Assert.Contains("NoSuchScene is no in config", e.Message);
        bool dropped = true;
        scenes.LoadSceneAsync("Level1", null);
        // A load requested while another is running is dropped outright: its callback never runs
        // and the scene never loads.
        scenes.LoadSceneAsync("Level2", _ => dropped = false);
        PlayerLoop.RunFrames(4);
        Assert.True(dropped);
        Assert.False(SceneManager.GetSceneByName("Level2").IsValid());
    }
}
