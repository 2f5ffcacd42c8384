/*
 * Tests scripts that no scene uses by building their GameObjects on an empty engine. It covers
 * PathNode grids with and without holes, GamblingParser's three-level split, LWF samples fitting
 * their camera, DrawHelper's cube lines and UIViewport's camera rect. Resetting the engine in both
 * the constructor and Dispose keeps objects from leaking between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// Scripts no scene uses: each test builds the objects itself on an empty engine, as a caller would.
public class ScriptTests : IDisposable
{
    public ScriptTests() { EngineHost.Reset(); }

    public void Dispose() { EngineHost.Reset(); }

    [Fact]
    public void CreateGridLinksEachNodeToItsEightNeighbours()
    {
        // Node 0 sits one step of 2 before (1,0,1) on x and z. Index 7 = 2 * 3 + 1 is x step 2 and
        // z step 1, which gives (3,0,1).
        List<PathNode> grid = PathNode.CreateGrid(new Vector3(1, 0, 1), new Vector3(2, 0, 2), new[] { 3, 3 }, 0f);

        Assert.Equal(9, grid.Count);
        Assert.Equal(new Vector3(-1, 0, -1), grid[0].Position);
        Assert.Equal(new Vector3(3, 0, 1), grid[2 * 3 + 1].Position);
        // Corners have 3 links, edge nodes 5 and the middle node 8, linking every other node.
        Assert.Equal(new[] { 3, 5, 3, 5, 8, 5, 3, 5, 3 }, grid.Select(n => n.Connections.Count));
        Assert.Equal(grid.Where(n => n != grid[4]), grid[4].Connections.OrderBy(n => grid.IndexOf(n)));
    }

    [Fact]
    public void CreateGridLeavesTheSameHolesEveryRunAndLinksNoneOfThem()
    {
        int[] dim = { 6, 5 };
        List<PathNode> grid = PathNode.CreateGrid(Vector3.zero, new Vector3(1, 0, 1), dim, 0.3f);
        UnityEngine.Random.seed = 7; // the grid seeds its own holes
        List<PathNode> again = PathNode.CreateGrid(Vector3.zero, new Vector3(1, 0, 1), dim, 0.3f);

        Assert.Contains(null, grid);
        Assert.Contains(grid, n => n != null);
        Assert.Equal(grid.Select(n => n == null), again.Select(n => n == null));
        for (int i = 0; i < grid.Count; i++)
        {
            if (grid[i] == null) continue;
            // Indices run z fastest: with dim[1] = 5, index 7 is x 1, z 2.
            int x = i / dim[1], z = i % dim[1];
            // The expected links are every live node within one step on both axes, so null holes
            // are never linked.
            var live = grid.Where((n, k) => n != null && k != i && Math.Abs(k / dim[1] - x) <= 1 && Math.Abs(k % dim[1] - z) <= 1);
            Assert.Equal(live.OrderBy(grid.IndexOf), grid[i].Connections.OrderBy(grid.IndexOf));
        }
    }

    [Fact]
    public void ParseSplitsAMessageIntoLinesChannelsAndBytesKeepingEmptyOnes()
    {
        // The separators in the byte form GamblingParser keeps them.
        string line = Encoding.UTF8.GetString(new byte[] { 124, 45 });
        string chanel = Encoding.UTF8.GetString(new byte[] { 124, 58 });
        string bytes = Encoding.UTF8.GetString(new byte[] { 124, 95, 39 });
        var parser = new GameObject("parser").AddComponent<GamblingParser>();

        // The line separator splits the input in two. The channel separator splits those into
        // a-bytes-b, c, an empty string, and d-bytes. The bytes separator then gives [a, b], [c],
        // [""] and [d, ""], keeping the empty pieces.
        GamblingMessage m = parser.parse("a" + bytes + "b" + chanel + "c" + line + chanel + "d" + bytes);

        Assert.Equal(new[] { new[] { new[] { "a", "b" }, new[] { "c" } }, new[] { new[] { "" }, new[] { "d", "" } } }, m.lines);
    }

    [Fact]
    public void LwfSamplesLoadTheirMoviesAndNarrowTheCameraToTheMovie()
    {
        var enemy = new GameObject("enemy").AddComponent<TestLWF1>();
        var camera = new GameObject("LWF Camera") { layer = 8 }.AddComponent<Camera>();
        camera.orthographicSize = 240;
        camera.rect = new Rect(0.4f, 0, 0.2f, 1); // as a sample shown before left it
        var sample = new GameObject("sample").AddComponent<LWFSampleObject2>();
        EngineHost.Frame();

        Assert.Equal(128, enemy.lwf.width);
        Assert.Equal(960, sample.lwf.height);
        Assert.Equal(8, sample.gameObject.layer);
        Assert.Equal(0.5f, sample.transform.localScale.x);
        // The narrowed rect stays centred, since 0.3125 + 0.375 / 2 = 0.5. It replaces the old 0.4
        // to 0.6 rect.
        Assert.Equal(0.3125f, camera.rect.x, 4);
        Assert.Equal(0.375f, camera.rect.width, 4);
        Assert.Equal(1f, camera.rect.height);
    }

    [Fact]
    public void DrawCubeDrawsALineBetweenEveryTwoCorners()
    {
        Debug.Lines.Clear();
        // The first vector is the centre and the second the size, so x runs from 0 to 2, y from 0
        // to 4 and z from 0 to 6.
        DrawHelper.DrawCube(new Vector3(1, 2, 3), new Vector3(2, 4, 6), Color.white);

        var corners = from x in new[] { 0f, 2 } from y in new[] { 0f, 4 } from z in new[] { 0f, 6 } select new Vector3(x, y, z);
        var pairs = from a in corners from b in corners where !a.Equals(b) select (a, b, Color.white);
        // Eight corners give 8 * 7 = 56 ordered pairs, so every two corners are joined once in
        // each direction.
        Assert.Equal(pairs.OrderBy(p => p.ToString()), Debug.Lines.OrderBy(p => p.ToString()));
    }

    [Fact]
    public void ViewportFollowsItsCornersUntilOneIsGone()
    {
        var main = new GameObject("main") { tag = "MainCamera" }.AddComponent<Camera>();
        main.orthographicSize = 4.5f; // 8 wide each side on the 16:9 screen
        var topLeft = new GameObject("topLeft").transform;
        var bottomRight = new GameObject("bottomRight").transform;
        topLeft.position = new Vector3(-4, 2.25f, 0);
        bottomRight.position = new Vector3(4, -2.25f, 0);
        var go = new GameObject("viewport");
        Camera cam = go.AddComponent<Camera>();
        UIViewport viewport = go.AddComponent<UIViewport>();
        viewport.topLeft = topLeft;
        viewport.bottomRight = bottomRight;
        viewport.fullSize = 2;
        EngineHost.Frame();

        // topLeft maps to x (-4 + 8) / 16 = 0.25 and y (2.25 + 4.5) / 9 = 0.75, and bottomRight to
        // 0.75 and 0.25. The orthographic size is fullSize times the rect height, 2 * 0.5 = 1.
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
        Assert.Equal(1f, cam.orthographicSize);

        topLeft.position = new Vector3(0, 4.5f, 0);
        EngineHost.Frame();
        Assert.Equal(new Rect(0.5f, 0.25f, 0.25f, 0.75f), cam.rect);
        Assert.Equal(1.5f, cam.orthographicSize);

        viewport.bottomRight = null;
        topLeft.position = new Vector3(-8, 4.5f, 0);
        var errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        try { EngineHost.Frame(); } finally { Console.SetError(stderr); }
        // With bottomRight gone, the rect keeps its last value and nothing reaches standard error.
        Assert.Equal(new Rect(0.5f, 0.25f, 0.25f, 0.75f), cam.rect);
        Assert.Equal("", errors.ToString());
    }
}
