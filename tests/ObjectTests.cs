/*
 * Jobs 12 and 13: the object pool and the scene helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    public ObjectTests()
    {
        // Each test starts from a reset engine loop, so objects and deferred destroys from earlier
        // tests don't leak in.
        EngineLoop.Reset();
    }

    /// <summary>
    /// Counts the pool's init and destroy callbacks so the tests can check how often each runs per
    /// copy.
    /// </summary>
    private class Probe : MonoBehaviour, PrefabPool.IPoolInit
    {
        public int inits_;
        public int destroys_;
        public void PoolInit() { inits_++; }
        public void PoolDestroy() { destroys_++; }
    }

    [Fact]
    public void APoolHandsOutActiveCopiesAndTakesThemBackUpToItsCap()
    {
        var prefab = new GameObject("probe");
        EngineLoop.RegisterPrefab("prefab/probe", prefab);
        prefab.AddComponent<Probe>();
        var parent = new GameObject("parent");

        // The pool is made with a cap of 2 under the given parent, so ObjectNum starts at 2 and
        // the pool's own transform hangs under parent.
        PrefabPool pool = PrefabPool.Create((GameObject)Resources.Load("prefab/probe"), 2, parent.transform);
        Assert.Equal(2, pool.ObjectNum);
        Assert.Same(parent.transform, pool.transform.parent);

        GameObject a = pool.GetObject();
        GameObject b = pool.GetObject();
        GameObject c;
        using (var log = new LogCapture())
        {
            // The third request goes past the cap of 2: one error is logged, but an object is
            // still returned and is active like the others.
            c = pool.GetObject();
            Assert.Equal(1, log.Count(LogType.Error));
        }
        Assert.True(a.activeInHierarchy && b.activeInHierarchy && c.activeInHierarchy);
        // Handed-out copies are detached from the pool, so their parent is null, and PoolInit has
        // run exactly once on the first copy.
        Assert.Null(a.transform.parent);
        Assert.Equal(1, a.GetComponent<Probe>().inits_);

        pool.ReleaseObject(a);
        pool.ReleaseObject(b);
        pool.ReleaseObject(c);
        // Destroy is deferred to the end of the frame, so the step is needed before checking that
        // c is gone.
        EngineLoop.Step();
        // After all three are released the pool holds 2 again: a and b go back inactive with one
        // PoolDestroy each, and the extra copy c is destroyed, so it compares equal to null.
        Assert.Equal(2, pool.ObjectNum);
        Assert.Equal(1, a.GetComponent<Probe>().destroys_);
        Assert.False(a.activeInHierarchy);
        Assert.True(c == null);
    }

    [Fact]
    public void ThePoolRootHoldsThePoolsAndGoesWithTheLastOne()
    {
        var prefab = new GameObject("thing");
        PrefabPool first = PrefabPool.Create(prefab, 1);
        PrefabPool second = PrefabPool.Create(prefab, 1);
        // Pools made without a parent share one root object named PrefabPoolRoot.
        Transform root = first.transform.parent;
        Assert.Equal("PrefabPoolRoot", root.name);
        Assert.Same(root, second.transform.parent);

        Object.Destroy(first.gameObject);
        EngineLoop.Step();
        // The root survives while one pool remains under it.
        Assert.True(root != null);
        Object.Destroy(second.gameObject);
        EngineLoop.Step();
        // The test steps twice after the last pool is destroyed before it expects the root gone.
        EngineLoop.Step();
        Assert.True(root == null);
    }

    [Fact]
    public void TransformExtensionsSetAndOffsetSingleParts()
    {
        Transform t = new GameObject("t").transform;
        // Trace: (1,2,3), x set to 5 returns the old x 1, y plus 1 and z plus 1 give (5,3,4).
        t.SetPosition(1, 2, 3);
        Assert.Equal(1f, t.SetPositionX(5));
        t.AddPosition(0, 1, 0);
        t.AddPositionZ(1);
        Assert.Equal(new Vector3(5, 3, 4), t.position);

        var parent = new GameObject("p").transform;
        parent.localScale = new Vector3(2, 2, 2);
        t.parent = parent;
        // Under a parent scaled 2: local (1,1,1), y plus 1 gives (1,2,1), z set to 0 gives
        // (1,2,0), so world is (2,4,0).
        t.SetLocalPosition(1, 1, 1);
        t.AddLocalPositionY(1);
        t.SetLocalPositionZ(0);
        Assert.Equal(new Vector3(2, 4, 0), t.position);
        // SetLocalScale with one number sets all three axes to 3, then x alone becomes 1, giving
        // (1,3,3).
        t.SetLocalScale(3);
        t.SetLocalScaleX(1);
        Assert.Equal(new Vector3(1, 3, 3), t.localScale);

        // The parent still sits at the origin, so a zero world position after the reset matches a
        // zero local position.
        t.ResetTransformation();
        Assert.Equal(Vector3.zero, t.position);
        Assert.Equal(Vector3.one, t.localScale);
        Assert.Equal("{x:1, y:2, z:3}", ExtensionVector3.ToString(new Vector3(1, 2, 3)));
    }

    [Fact]
    public void GameObjectExtensionsFindComponentsAndMakeChildren()
    {
        var go = new GameObject("go");
        using (var log = new LogCapture())
        {
            Assert.Null(go.GetSafeComponent<TextMesh>());
            go.SetText("nothing");
            Assert.Null(((GameObject)null).GetSafeComponent<TextMesh>());
            // Three errors: the missing TextMesh lookup, SetText with no TextMesh on the object,
            // and the lookup on a null GameObject.
            Assert.Equal(3, log.Count(LogType.Error));
        }
        go.AddComponent<TextMesh>();
        go.SetText("hello");
        Assert.Equal("hello", go.GetSafeComponent<TextMesh>().text);

        // CreateChild makes a new child, while AddChild reparents an existing object; both end
        // under go's transform.
        GameObject child = go.CreateChild("child");
        var other = new GameObject("other");
        go.AddChild(other);
        Assert.Same(go.transform, child.transform.parent);
        Assert.Same(go.transform, other.transform.parent);
    }

    [Fact]
    public void MiscUtilResetsUnderANewParentAndVisitsChildren()
    {
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.localPosition = new Vector3(4, 4, 4);
        child.transform.localScale = new Vector3(2, 2, 2);
        // Reparenting through this helper drops the old local offset (4,4,4) and scale (2,2,2),
        // giving zero position and unit scale.
        MiscUtil.SetResetTransformParent(child.transform, root.transform);
        Assert.Equal(Vector3.zero, child.transform.localPosition);
        Assert.Equal(Vector3.one, child.transform.localScale);

        child.AddComponent<Canvas>();
        var hidden = root.CreateChild("hidden");
        hidden.AddComponent<Canvas>();
        hidden.SetActive(false);
        int active = 0, all = 0;
        // The walk counts root, child and hidden: without the flag the inactive hidden object is
        // skipped, giving 2, and with true all 3 are visited.
        MiscUtil.SetTransformRecursiveDelegate(root.transform, t => active++);
        MiscUtil.SetTransformRecursiveDelegate(root.transform, t => all++, true);
        Assert.Equal(2, active);
        Assert.Equal(3, all);
    }

    [Fact]
    public void LayouterLaysOutOnceInPlayUnlessOnlyForTheEditor()
    {
        var items = new[] { new GameObject("a").transform, null, new GameObject("b").transform };
        var go = new GameObject("layout");
        // The object stays inactive while the private fields are set, so the component does not
        // run before its data is in place.
        go.SetActive(false);
        var layouter = go.AddComponent<VideoPorker.Layouter>();
        var fields = typeof(VideoPorker.Layouter);
        fields.GetField("trs_object_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(layouter, items);
        fields.GetField("delta_pos_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(layouter, new Vector3(1.5f, 1, 0));
        // The copy is made before only_editor_ is set to false on the original, so it keeps the
        // field's earlier value.
        var editor_only = Object.Instantiate(go).GetComponent<VideoPorker.Layouter>();
        fields.GetField("only_editor_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(layouter, false);
        go.SetActive(true);
        editor_only.gameObject.SetActive(true);
        EngineLoop.Step();

        // The null entry takes no slot: b is the second laid-out item, so it sits one step of
        // delta_pos_ from a, at (1.5,1,0).
        Assert.Equal(new Vector3(1.5f, 1, 0), items[2].localPosition);
        // After one step the original stays enabled, while the copy with its earlier only_editor_
        // value turns itself off.
        Assert.True(layouter.enabled);
        Assert.False(editor_only.enabled);
    }

    [Fact]
    public void AnimationRestartsAClipAndReportsThePlayingOne()
    {
        var anim = new GameObject("anim").AddComponent<Animation>();
        anim.AddClip(new AnimationClip(), "idle");
        anim.AddClip(new AnimationClip(), "run");
        // With no clip playing the current clip name is an empty string.
        Assert.Equal(string.Empty, anim.GetCurrentPlayingAnimationClip());
        Assert.True(anim.PlayHead("run"));
        Assert.Equal("run", anim.GetCurrentPlayingAnimationClip());
        // Asking for an unknown clip returns false and leaves no clip reported as playing.
        Assert.False(anim.PlayHead("jump"));
        Assert.Equal(string.Empty, anim.GetCurrentPlayingAnimationClip());
    }
}
