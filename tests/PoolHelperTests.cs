using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

public class PoolHelperTests
{
    [Fact]
    public void APooledDefaultObjectClosesUnderThePoolOpensAgainAndIsDestroyed()
    {
        FrameworkScene.NewAssets(("Box.prefab", "<GameObject name=\"Box\"><DefaultObject/></GameObject>"));
        FrameworkScene.Build(g => g.GetComponent<ObjectPoolComponent>().updateInfomation = true, typeof(ObjectPoolComponent), typeof(ResourceComponent));
        IObjectPoolManager pool = FrameworkEntry.GetModule<IObjectPoolManager>();
        DefaultObject box = Framework.Resource.InternalAcquireInstantiate<Transform>("Box").GetComponent<DefaultObject>();
        Assert.Equal("Box", box.Name);

        pool.Recycle("Box");
        PlayerLoop.RunFrames(1);
        Assert.Same(Framework.ObjectPool.transform, box.transform.parent);
        Assert.Equal("Box: 1 (dormant 1)\n", Framework.ObjectPool.infomation);

        Assert.Same(box, pool.Acquire("Box", AcquireObjectType.Multi));
        box.OnOpen();
        Assert.True(box.gameObject.activeSelf);
        Assert.Null(pool.Acquire("Box", AcquireObjectType.Multi));

        pool.DestroyObject(box);
        PlayerLoop.RunFrames(1);
        Assert.True(box == null);
        Assert.Null(pool.Acquire("Box", AcquireObjectType.Single));
    }

    [Fact]
    public void ProceduresThatCannotBeFoundOrEnteredStartNothing()
    {
        foreach ((string[] names, string entrance, string error) in new[]
        {
            (new[] { "NoSuchProcedure" }, "NoSuchProcedure", "Can not find procedure type 'NoSuchProcedure'."),
            (new[] { typeof(ModuleTests.FirstProcedure).FullName }, "Elsewhere", "Entrance procedure is invalid."),
        })
        {
            FrameworkScene.NewAssets();
            ModuleTests.Steps.Clear();
            List<string> errors = ModuleTests.Logged(() =>
            {
                FrameworkScene.Build(g =>
                {
                    FrameworkScene.Set(g.GetComponent<ProcedureComponent>(), "m_AvailableProcedureTypeNames", names);
                    FrameworkScene.Set(g.GetComponent<ProcedureComponent>(), "m_EntranceProcedureTypeName", entrance);
                }, typeof(ProcedureComponent));
                PlayerLoop.RunFrames(4);
            });
            Assert.Contains(error, errors);
            Assert.Empty(ModuleTests.Steps);
        }
    }
}
