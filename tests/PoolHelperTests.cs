/*
 * Covers lower-level framework pieces. These are the object pool's recycle, acquire and destroy
 * cycle for a pooled prefab, and procedure and hot-fix start-ups that fail only by logging. They
 * also include a script type emitted at run time and bound through the hot-fix domain, and
 * extension methods on matrices, lists, strings and objects. Most tests build a minimal scene with
 * FrameworkScene, step PlayerLoop frames between actions and read errors through
 * ModuleTests.Logged. The procedure test reuses ModuleTests.Steps to show that no procedure was
 * entered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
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
        // updateInfomation is on, so the pool fills the summary text checked after the recycle.
        FrameworkScene.Build(g => g.GetComponent<ObjectPoolComponent>().updateInfomation = true, typeof(ObjectPoolComponent), typeof(ResourceComponent));
        IObjectPoolManager pool = FrameworkEntry.GetModule<IObjectPoolManager>();
        // Created through the resource component under the name Box, the name later used to
        // recycle and acquire it.
        DefaultObject box = Framework.Resource.InternalAcquireInstantiate<Transform>("Box").GetComponent<DefaultObject>();
        Assert.Equal("Box", box.Name);

        pool.Recycle("Box");
        PlayerLoop.RunFrames(1);
        // One frame after the recycle, the box sits under the pool's transform and the summary
        // counts one Box, dormant.
        Assert.Same(Framework.ObjectPool.transform, box.transform.parent);
        Assert.Equal("Box: 1 (dormant 1)\n", Framework.ObjectPool.infomation);

        // Multi hands back the dormant box.
        Assert.Same(box, pool.Acquire("Box", AcquireObjectType.Multi));
        box.OnOpen();
        Assert.True(box.gameObject.activeSelf);
        // Once the box is open there is no dormant Box left, so a second Multi acquire gives null.
        Assert.Null(pool.Acquire("Box", AcquireObjectType.Multi));

        pool.DestroyObject(box);
        PlayerLoop.RunFrames(1);
        // Destruction applies after a frame, when Unity's null comparison holds; even a Single
        // acquire then finds nothing.
        Assert.True(box == null);
        Assert.Null(pool.Acquire("Box", AcquireObjectType.Single));
    }

    [Fact]
    public void ProceduresThatCannotBeFoundOrEnteredStartNothing()
    {
        // Two failing setups: a name that resolves to no type, and a valid type list whose
        // entrance name is not in it. Each must log its error and enter no procedure.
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

    [Fact]
    public void AHotFixProcedureThatTheDllLacksIsLoggedAndNotCreated()
    {
        // An empty script only launches the game, which loads the hot-fix domain used below.
        LaunchTests.Play("");
        // A procedure name the loaded DLL lacks is not created, and the error is logged.
        List<string> errors = ModuleTests.Logged(() => Assert.False(new HotFix_Procedure("NoSuchProcedure").IsCreated));
        Assert.Contains("get hot fix type error", errors);
    }

    [Fact]
    public void AFailedHotFixLoadIsNotDoneAndAnUnboundScriptBindsNothing()
    {
        FrameworkScene.NewAssets();
        List<string> errors = ModuleTests.Logged(() =>
        {
            // NewAssets registered no assets, and hot fix is enabled here; the test expects the
            // load error and IsDone to stay false.
            FrameworkScene.Build(g => g.GetComponent<HotFixComponent>().enableHotFix = true, typeof(HotFixComponent));
            PlayerLoop.RunFrames(2);
        });
        Assert.Contains("加载热更dll失败，检测dll是否存在或路径是否错误", errors);
        Assert.False(Framework.HotFix.IsDone);

        FrameworkScene.NewAssets();
        FrameworkScene.Build(null, typeof(HotFixComponent));
        // With hot fix not enabled, creating a HotFix_Monobehavior by name without binding it logs
        // no error.
        Assert.Empty(ModuleTests.Logged(() => Utility.Unity.NewT<HotFix_Monobehavior>("Unbound")));
    }

    [Fact]
    public void AScriptBoundAtRunTimeStartsOnce()
    {
        LaunchTests.Play("");
        // A script of the DLL's namespace whose Start counts its calls: starts++.
        PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(new AssemblyName("StartCounter"), typeof(object).Assembly);
        // Binding below uses the short name StartCounter; the type is defined in the
        // TotalOfNineShut_HotFix_Project namespace.
        TypeBuilder type = assembly.DefineDynamicModule("StartCounter").DefineType("TotalOfNineShut_HotFix_Project.StartCounter", TypeAttributes.Public);
        FieldBuilder starts = type.DefineField("starts", typeof(int), FieldAttributes.Public);
        ILGenerator il = type.DefineMethod("Start", MethodAttributes.Private).GetILGenerator();
        // this.starts = this.starts + 1: this is loaded and duplicated, the field read and
        // incremented, and the sum stored through the first copy.
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Dup);
        il.Emit(OpCodes.Ldfld, starts);
        il.Emit(OpCodes.Ldc_I4_1);
        il.Emit(OpCodes.Add);
        il.Emit(OpCodes.Stfld, starts);
        il.Emit(OpCodes.Ret);
        type.DefineDefaultConstructor(MethodAttributes.Public);
        type.CreateType();
        System.IO.MemoryStream dll = new System.IO.MemoryStream();
        assembly.Save(dll);
        // Rewound to the start before the domain reads the assembly from the stream.
        dll.Position = 0;
        Framework.HotFix.Appdomain.LoadAssembly(dll);
        HotFix_Monobehavior bound = Utility.Unity.NewT<HotFix_Monobehavior>("Counter");
        // Bound after creation, then two frames run; starts equal to 1 shows Start ran once over
        // those frames.
        bound.SupplementInitialize("StartCounter");
        PlayerLoop.RunFrames(2);
        Assert.Equal(1, bound.TargetInstance.GetType().GetField("starts").GetValue(bound.TargetInstance));
    }

    [Fact]
    public void AMatrixBuiltByTheExtensionsGivesBackItsRotationPositionAndScale()
    {
        // A 90° turn about y and then a position; reading back gives (0, √0.5, 0, √0.5) and
        // (1,2,3).
        Matrix4x4 m = Matrix4x4.identity.Matrix4x4_Rotation(Vector3.up, 90).Matrix4x4_Position(new Vector3(1, 2, 3));
        Quaternion quarterTurn = new Quaternion(0, Mathf.Sqrt(0.5f), 0, Mathf.Sqrt(0.5f));
        Assert.True(m.GetRotation() == quarterTurn);
        Assert.True(m.GetPosition() == new Vector3(1, 2, 3));
        // A quarter turn about z of a scale (2,3,4): the scale is the length of each column.
        Matrix4x4 turnedScale = new Matrix4x4 { m01 = -3, m10 = 2, m22 = 4, m33 = 1 };
        // Columns (0,2,0), (-3,0,0) and (0,0,4) have lengths 2, 3 and 4, for both Matrix4x4 and
        // float4x4.
        Assert.True(turnedScale.GetScale() == new Vector3(2, 3, 4) && ((float4x4)turnedScale).GetScale() == new Vector3(2, 3, 4));
        // The same chain on a float4x4 gives the same rotation and position, with unit scale.
        float4x4 f = ((float4x4)Matrix4x4.identity).Matrix4x4_Rotation(Vector3.up, 90).Matrix4x4_Position(new Vector3(1, 2, 3));
        Assert.True(f.GetRotation() == quarterTurn && f.GetPosition() == new Vector3(1, 2, 3) && f.GetScale() == Vector3.one);
        // Turns about x and z put √0.5 in that axis's quaternion component.
        Assert.True(Matrix4x4.identity.Matrix4x4_Rotation(Vector3.right, 90).GetRotation() == new Quaternion(Mathf.Sqrt(0.5f), 0, 0, Mathf.Sqrt(0.5f)));
        Assert.True(Matrix4x4.identity.Matrix4x4_Rotation(Vector3.forward, 90).GetRotation() == new Quaternion(0, 0, Mathf.Sqrt(0.5f), Mathf.Sqrt(0.5f)));
    }

    [Fact]
    public void ListStringAndObjectExtensions()
    {
        // Finds the string "a" among mixed elements; a null list gives false rather than throwing.
        Assert.True(new List<object> { 1, "a" }.Contains<object, string>("a"));
        Assert.False(new List<object> { 1 }.Contains<object, string>("a"));
        Assert.False(((List<object>)null).Contains<object, int>(1));

        // ToInt and ToFloat return success and pass the value through out; ToStrings converts each
        // element and gives null for a null list.
        Assert.True("12".ToInt(out int i) && i == 12);
        Assert.False("x".ToInt(out _));
        Assert.True("1.5".ToFloat(out float f) && f == 1.5f);
        Assert.Equal(new[] { "1", "2" }, new List<int> { 1, 2 }.ToStrings());
        Assert.Null(((List<int>)null).ToStrings());
        Assert.True("".IsNullOrEmpty() && ((string)null).IsNullOrEmpty() && !"a".IsNullOrEmpty());

        PlayerLoop.Reset();
        GameObject go = new GameObject("Gone");
        Assert.False(go.IsNull());
        UnityEngine.Object.Destroy(go);
        PlayerLoop.RunFrames(1);
        // IsNull counts a GameObject destroyed a frame earlier as null, as well as a plain null
        // reference.
        Assert.True(go.IsNull() && ((object)null).IsNull());
        Assert.False(new object().IsNull());
    }
}
