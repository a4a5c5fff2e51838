/*
 * Runs the endless level for 30 seconds of game time with a fixed random seed and checks that rows
 * and hazards stay ahead of the player and are recycled behind. It then calls the private
 * shore-section builder through reflection and checks the grids it returns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void RowsAndObstaclesAheadAndObjectsRecycled()
    {
        ToEndless();
        // Six rows of nine snow tiles are laid at the load, out of pools of 170.
        GameObject[] snow = LevelManager.Instance.SnowTiles;
        // 116 = 170 - 54 is the count left across all four snow tile pools taken together.
        Assert.Equal(170 - 54, ObjectPool.CountPooled(snow[0]) + ObjectPool.CountPooled(snow[1]) + ObjectPool.CountPooled(snow[2]) + ObjectPool.CountPooled(snow[3]));
        GM.Player.GetComponent<Collider2D>().enabled = false;
        // The level reseeds from the clock at each load; a fixed seed makes this course the same each time.
        UnityEngine.Random.seed = 7;
        var output = Listen();
        HashSet<string> seen = new HashSet<string>();
        // 1800 steps, which is 30 seconds at the fixed 1/60 s Time.deltaTime.
        for (int i = 0; i < 60 * 30; i++)
        {
            Engine.Step();
            float y = GM.pm.MyTransform.position.y;
            // The first 60 steps, one second, are exempt; after that, LevelManager's transform
            // must stay more than 9 above the player.
            Assert.True(i < 60 || LevelManager.Instance.transform.position.y > y + 9);
            foreach (string tag in new[] { "Walrus", "Seal", "IceWall", "Water" })
                foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
                {
                    // Only objects above the player count as seen, so all four tags must have
                    // appeared ahead during the run.
                    if (go.transform.position.y > y) seen.Add(tag);
                    // Recycling runs with each row laid; a shore section lays up to six at once.
                    Assert.True(go.transform.position.y > y - 13f, tag + " left behind at " + go.transform.position + " player " + y);
                }
        }
        Assert.Equal(4, seen.Count);
        Assert.Contains("water_ambient", output.ToString());
        Assert.NotEmpty(LevelManager.Instance.RespawnPoints);
        Assert.True(ObjectPool.CountPooled(LevelManager.Instance.SnowTiles[0]) > 0);
        Assert.True(LevelManager.Instance.GetSpawnedCount() < 400);
    }

    [Fact]
    public void ShoreSectionKeepsEndRowsAndALaneOfSnow()
    {
        ToEndless();
        Type lanes = typeof(LevelManager).GetNestedType("ImpossibleLanes", BindingFlags.NonPublic);
        MethodInfo build = typeof(LevelManager).GetMethod("BuildShoreSectionData", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int n = 0; n < 200; n++)
        {
            // ImpossibleLanes value 0 is built with Enum.ToObject because the enum is a private
            // nested type. Each grid is indexed [column, row] over nine columns.
            int[,] data = (int[,])build.Invoke(LevelManager.Instance, new[] { Enum.ToObject(lanes, 0) });
            int height = data.GetLength(1);
            Assert.InRange(height, 4, 6);
            bool laneOfSnow = false;
            for (int x = 0; x < 9; x++)
            {
                Assert.Equal(1, data[x, 0]);
                Assert.Equal(1, data[x, height - 1]);
                bool snow = true;
                for (int y = 0; y < height; y++) snow &= data[x, y] == 1;
                // Only columns 2, 4 and 6 are checked for a full column of 1s, and at least one
                // must hold in each of the 200 grids.
                laneOfSnow |= snow && (x == 2 || x == 4 || x == 6);
            }
            Assert.True(laneOfSnow);
        }
    }
}
