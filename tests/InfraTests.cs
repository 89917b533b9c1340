using System;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using Host;
using UnityEngine;
using Xunit;

// The first commit's own infrastructure (Invoker, EventManager, Pool, GraphResult) as the game uses it.
public class InfraTests : TestBase
{
    class Probe : MonoBehaviour
    {
        public Action onUpdate;

        void Update()
        {
            onUpdate?.Invoke();
        }
    }

    [Fact]
    public void InvokerCountsRealTimeWhileTimeIsSlowed()
    {
        Time.timeScale = 0.0001f;
        bool fired = false;
        Invoker.invoke(() => fired = true, 0.5f);
        GameHost.Wait(0.4f);
        Assert.False(fired);
        GameHost.Wait(0.2f);
        Assert.True(fired);
    }

    [Fact]
    public void InvokeLaterFrameRunsAtTheEndOfTheCallingFrame()
    {
        int frame = 0, ranAt = -1, seenInUpdate = -2;
        new GameObject("Probe").AddComponent<Probe>().onUpdate = () =>
        {
            frame++;
            if (frame == 1)
            {
                Invoker.invokeLaterFrame(() => ranAt = frame);
                seenInUpdate = ranAt;
            }
        };
        GameHost.Wait(GameHost.FrameStep);
        Assert.Equal(-1, seenInUpdate);
        Assert.Equal(1, ranAt);
    }

    [Fact]
    public void PooledEventReachesOnlyTheFirstLateListenerAtTheEndOfTheFrame()
    {
        EventManager.fire("InfraTestEvent", 7, true);
        object first = null, second = null;
        EventManager.registerIfNotRegister("InfraTestEvent", d => first = d);
        Assert.Null(first);
        GameHost.Wait(GameHost.FrameStep);
        Assert.Equal(7, first);
        EventManager.registerIfNotRegister("InfraTestEvent", d => second = d);
        GameHost.Wait(GameHost.FrameStep);
        Assert.Null(second);
    }

    [Fact]
    public void PoolParksReturnedObjectInactiveAndHandsItOutAgain()
    {
        GameObject res = new GameObject("InfraTestRes");
        GameObject a = Pool.getGameObject(res);
        Assert.NotSame(res, a);
        Pool.putBackInPool(res, a);
        Assert.False(a.activeSelf);
        Assert.Equal("Pool Container", a.transform.parent.name);
        GameObject b = Pool.getGameObject(res);
        Assert.Same(a, b);
        Assert.True(b.activeSelf);

        // initPool for a source already pooled: what it builds is handed out.
        Pool.initPool(res, 1);
        Pool.initPool(res, 1);
        Assert.Equal("Pool Container", Pool.getGameObject(res).transform.parent.name);
        Assert.Equal("Pool Container", Pool.getGameObject(res).transform.parent.name);
    }

    static IGraphResult Graph(WWW www)
    {
        Type type = typeof(Controller).Assembly.GetType("Facebook.Unity.GraphResult");
        return (IGraphResult)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { www }, null);
    }

    static IGraphResult Graph(string json)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, json);
        try
        {
            return Graph(new WWW(new Uri(path).AbsoluteUri));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void GraphResultParsesObjectOrArrayAndDropsTextureOnError()
    {
        IGraphResult obj = Graph("{\"id\":\"12\",\"friends\":[1,2]}");
        Assert.Equal("12", ((ResultBase)obj).ResultDictionary["id"]);
        Assert.Null(obj.ResultList);
        Assert.NotNull(obj.Texture);

        IGraphResult list = Graph("[{\"id\":\"1\"},{\"id\":\"2\"}]");
        Assert.Equal(2, list.ResultList.Count);
        Assert.Null(((ResultBase)list).ResultDictionary);

        IGraphResult failed = Graph(new WWW("https://graph.example/me"));
        Assert.Null(failed.Texture);
    }
}
